using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Holds only the popup text. The class name differs from the file name.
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
