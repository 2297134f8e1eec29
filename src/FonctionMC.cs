/*
 * Declares an empty MonoBehaviour component with no fields or methods.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class FonctionMC : MonoBehaviour {}
