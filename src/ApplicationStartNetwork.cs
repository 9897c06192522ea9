using UnityEngine;
using UnityEngine.SceneManagement;

public class ApplicationStartNetwork : MonoBehaviour
{
    public NetworkStartMode mode;
    // Start is called before the first frame update
    void Start()
    {
        // Loads the lobby on top of the current scene instead of replacing it, so this object and
        // the mode it carries stay alive for the network manager to read.
        SceneManager.LoadSceneAsync("LobbyScene", LoadSceneMode.Additive);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
