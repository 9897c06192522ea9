using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    [HideInInspector]
    public string onStartName;

    // Start is called before the first frame update
    void Start()
    {
        // An empty name means this object loads nothing on start.
        if(!NoStart())
            SceneManager.LoadScene(onStartName);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private bool NoStart()
    {
        return onStartName == "";
    }

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
