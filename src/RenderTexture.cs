/*
 * After its camera renders each frame, copies the screen into a shared texture and draws it back
 * as a full-screen quad. The quad uses a material built from renderShader and is drawn once per
 * shader pass.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class RenderTexture : MonoBehaviour
{
    public static Texture2D renderTexture;

    Material renderMaterial;
    public Shader renderShader;

    public static void FullScreenQuad(Material renderMat)
    {
        GL.PushMatrix();

        // Draws the same quad for each pass; LoadOrtho maps 0..1 to the whole viewport, and each
        // texture coordinate matches its vertex corner.
        for (var i = 0; i < renderMat.passCount; ++i)
        {
            renderMat.SetPass(i);
            GL.LoadOrtho();
            GL.Begin(GL.QUADS);
            GL.Color(new Color(1f, 1f, 1f, 1f));
            GL.MultiTexCoord(0, new Vector3(0f, 0f, 0f));
            GL.Vertex3(0f, 0f, 0f);

            GL.MultiTexCoord(0, new Vector3(0f, 1f, 0f));
            GL.Vertex3(0f, 1f, 0f);

            GL.MultiTexCoord(0, new Vector3(1f, 1f, 0f));
            GL.Vertex3(1f, 1f, 0f);

            GL.MultiTexCoord(0, new Vector3(1f, 0f, 0f));
            GL.Vertex3(1f, 0f, 0f);

            GL.End();
        }

        GL.PopMatrix();
    }

    // Use this for initialization
    void Start()
    {
        // Start creates the texture and the material, and Update binds the texture as _MainTex
        // every frame.
        renderTexture =  new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        renderMaterial = new Material(renderShader);
    }

    // Update is called once per frame
    void Update()
    {
        renderMaterial.SetTexture("_MainTex", renderTexture);
    }
    void OnPostRender()
    {
        // Resize the texture to the width and height of the screen
        renderTexture.Resize(Screen.width, Screen.height, TextureFormat.RGB24, false);
        // ReadPixels copies the just-rendered screen into the texture, and Apply uploads it so the
        // quad samples this frame's image.
        renderTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height),0,0);
        renderTexture.Apply();
        FullScreenQuad(renderMaterial);
    }

}
