using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Une page des CGS dans l'editeur : son numero et son texte, que clicEdit ouvre (ou referme) a
/// l'edition; le texte saisi est aussitot celui de la page.
/// </summary>
public class ECGS_AfficheurMiniPage : MonoBehaviour
{
    public Text afficheNumeroPage;
    public Text afficheTextePage;
    public InputField entreeTextePage;

    public string textePageChoisi = "";

    public void init(string inTextePage, int inNumeroPage)
    {
        afficheNumeroPage.text = "Page " + inNumeroPage;
        entreeTextePage.text = inTextePage;
        majTextePage(inTextePage);
        entreeTextePage.onValueChanged.AddListener(majTextePage);
        entreeTextePage.gameObject.SetActive(false);
    }

    public void clicEdit()
    {
        entreeTextePage.gameObject.SetActive(!entreeTextePage.gameObject.activeSelf);
    }

    void majTextePage(string inTextePage)
    {
        textePageChoisi = inTextePage;
        afficheTextePage.text = inTextePage;
    }
}
