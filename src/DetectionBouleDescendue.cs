using UnityEngine;
using UnityEngine.UI;

public class DetectionBouleDescendue : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Any trigger or collision at this detector, from the dropped ball or anything else, loads the
    /// question screen.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        SceneControllerLauncher.loadByName("QuestionLoto");
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        SceneControllerLauncher.loadByName("QuestionLoto");
    }

}
