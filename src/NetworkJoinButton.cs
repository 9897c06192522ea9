/*
 * A join button that stays disabled and shows NoGoText until the network manager has heard a
 * server broadcast, then shows GoText and joins that server when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class NetworkJoinButton : MonoBehaviour
{
    private Button button;
    private SplitSceneNetworkManager networkManager;
    private Text text;
    public string GoText;
    public string NoGoText;
    // Start is called before the first frame update
    void Start()
    {
        button = GetComponent<Button>();
        // A SplitSceneNetworkManager must exist when Start runs.
        networkManager = FindObjectOfType<SplitSceneNetworkManager>();
        text = GetComponentInChildren<Text>();
        button.onClick.AddListener(ConnectToGame);
    }

    private void ConnectToGame()
    {
        networkManager.JoinMostRecentBroadcast();
    }

    // Update is called once per frame
    void Update()
    {
        // Rechecked each frame, so the button enables as soon as a broadcast arrives, and clicks
        // cannot reach JoinMostRecentBroadcast while no server is known.
        button.interactable = networkManager.CanClient();
        if(button.interactable)
        {
            text.text = GoText;
        } else
        {
            text.text = NoGoText;
        }
    }
}
