/*
 * Fills one list row with a tool's name and its public and active flags as text, keeps that tool,
 * and on the edit click puts it in InfoOM.outilEnEdition before loading the edit scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GO_AfficheurOutil : MonoBehaviour
{
    public Text nom;
    public Text isPublic;
    public Text actif;

    OutilPelradex localOutil;
    
    void Awake()
    {
        
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(OutilPelradex inOutil)
    {
        localOutil = inOutil;

        nom.text = inOutil.nom;
        isPublic.text = inOutil.outilPublic.ToString();
        actif.text = inOutil.actif.ToString();
    }

    public void clicModifierModule()
    {
        InfoOM.outilEnEdition = localOutil;
        SceneControllerLauncher.loadByName("GO_EditOutil");
    }
}
