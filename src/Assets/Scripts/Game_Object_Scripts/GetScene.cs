using UnityEngine;
using UnityEngine.SceneManagement;

public class GetScene : MonoBehaviour
{
    public int sceneNumberHax;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only a collider named exactly "Mage" loads the scene, by build index.
        if (collision.name == "Mage")
        {
            SceneManager.LoadScene(sceneNumberHax);
        }
    }
}
