using UnityEngine;

/// <summary>
/// Allows the water to flow.
/// </summary>
public class Waves : MonoBehaviour 
{
    public float rate = 0.03f;
    public float speed = 0.9f;
    public Mesh mesh;
    Vector3[] verts;
    Vector2[] uvs0, uvs;
    int size;
    public bool offsetX;
    public bool offsetY;
    Vector2 uv;
    Vector3 v;
    public float upintensity = 0.005f;
    public float sideintensity = -0.5f;
    Vector3 upMotion;
    Vector3 originalPos;
    Texture waterMat;
    float t;

	void Start () 
    {
        waterMat = renderer.material.mainTexture;
        mesh = GetComponent<MeshFilter>().mesh;
        verts = mesh.vertices;
        uvs0 = mesh.uv;
        size = verts.Length;
        uvs = new Vector2[size];
        originalPos = transform.position;
	}

    void Update() 
    {
	    // Increment t time by deltaTime & sideintensity  
        t += Time.deltaTime * sideintensity;

        // If offSetX is true offset the Side Waves in the X axis by intensity and time  
        if (offsetX == true) 
            uv.x = t;

        // If offSetY is true offset the Side Waves in the Y axis by intensity and time  
        if (offsetY == true) 
            uv.y = t;

        // Offset the texture based on time
        renderer.materials[0].SetTextureOffset("_MainTex", uv);

        // Equation of sin function  
        upMotion = new Vector3(0, Mathf.Sin(Time.time) * upintensity * speed, 0);
        transform.position = originalPos + upMotion;
    }
}
