using UnityEngine;

public class ExitButton : MonoBehaviour
{

    public void Awake()
    {

    }

    public void Exit()
    {
#if UNITY_EDITOR
#else
        Application.Quit();
#endif
    }
}
