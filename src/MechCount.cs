using UnityEngine;

public class MechCount : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Triangles holds three indices per triangle, so a length of 36 logs 12.
        Debug.Log(gameObject.GetComponent<MeshFilter>().mesh.triangles.Length / 3);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
