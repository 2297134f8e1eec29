using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Holds only the popup text.
/// </summary>
public class PopupChargementImage : MonoBehaviour
{
    public Text textePopup;

    private void Start()
    {
    }
    void Update()
    {
    }
}
