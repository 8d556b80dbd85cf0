using UnityEngine;

[RequireComponent(typeof(Bar))]
public class HP : MonoBehaviour
{

    public float decayPerSecond = 2f;

    private Vector3 positionOffset;

    private Bar bar;

    // Start is called before the first frame update
    void Start()
    {
        bar = GetComponent<Bar>();
    }

    // Update is called once per frame
    void Update()
    {
        // Bar clamps at 0. At 2 per second a 100-point bar empties in 50 s.
        bar.barValue -= Time.deltaTime*decayPerSecond;
    }
}
