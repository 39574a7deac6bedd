using UnityEngine;
using UnityEngine.UI;

public class ShaderLoadTest : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        AssetBundle ab = AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/game/test/mask");
        GameObject mask = ab.LoadAsset("mask") as GameObject;
        GameObject maskObj = GameObject.Instantiate(mask, transform);

        Material mat = ab.LoadAsset("UIClipImageMattest") as Material;
        // Shader.Find looks the shader up by name in the running build and replaces the reference
        // the bundle carried.
        mat.shader = Shader.Find("UI/UIClipImage");

        maskObj.GetComponent<Image>().material = mat;
        // Unloaded so that a later Start can load the bundle again; the loaded assets stay.
        ab.Unload(false);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
