using UnityEngine;

/// <summary>
/// An edge collider that is shaped like a circle
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Rigidbody2D), typeof(EdgeCollider2D))]
public class CircleEdgeCollider2D : MonoBehaviour
{
    private EdgeCollider2D EdgeCollider;

    /// <summary>
    /// The radius of the circle
    /// </summary>
    public float Radius = 320.0f;
    /// <summary>
    /// The number of points in the circle
    /// </summary>
    public int NumPoints = 32;

    /// <summary>
    /// The radius the collider was initalized with
    /// </summary>
    private float CurrentRadius;

    void Awake()
    {
        CreateCircle();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Rebuilds whenever the inspector values change, also in edit mode; the point count check
        // relies on the extra closing point.
        if (NumPoints != EdgeCollider.pointCount || CurrentRadius != Radius)
        {
            //Recreate the Circle
            CreateCircle();
        }
    }

    /// <summary> 
    /// Build the circle
    /// </summary>
    private void CreateCircle()
    {
        // NumPoints + 1 points so the last point repeats the first and closes the circle; with 32
        // points, index 32 lands at angle 2π, back on the top.
        Vector2[] points = new Vector2[NumPoints + 1];

        EdgeCollider = GetComponent<EdgeCollider2D>();

        //Build the circle
        for (int i = 0; i <= NumPoints; i++)
        {
            // Sin for x and Cos for y start the circle at the top and run clockwise.
            float angle = Mathf.PI * 2 / NumPoints * i;

            points[i] = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle)) * Radius;
        }

        EdgeCollider.points = points;

        CurrentRadius = Radius;
    }
}
