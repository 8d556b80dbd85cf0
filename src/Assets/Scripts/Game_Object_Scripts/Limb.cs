/*
 * A Killable monster part with a root body and a bend speed; MonsterMind adds up the bend speeds
 * of all limbs to scale its walking speed.
 */
using UnityEngine;

public class Limb : Killable
{
    public Rigidbody2D root;
    public float limbBendSpeed = 1f;
}
