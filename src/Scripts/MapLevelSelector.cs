/*
 * Holds a serialized list of level images and returns one picked uniformly at random; an empty
 * list throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapLevelSelector : MonoBehaviour {

    [System.Serializable]
    public class Level {
        public Sprite image;
    }

    public List<Level> levels = new List<Level>();
    
    public Level GetRandomLevel() {
        int index = UnityEngine.Random.Range(0, levels.Count);
        return levels[index];
    }
}
