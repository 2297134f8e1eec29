using UnityEngine;

// Provisional: only so that area 6 builds before area 5 joins MenuGeneral.cs; delete this file when merging area 5.
public class MenuGeneral : MonoBehaviour
{
}
