/*
 * On Start, merges bakeParts into one mesh through the MB3_MeshBaker and sets up its renderer.
 * That covers shadows, reflection probes, layer, and a skin picked by the current gun unless
 * statickObtacle is set. ClearMesh, ShowGUN and SwitchTexture then act on that merged object, so
 * they depend on CombineGun having run first.
 */
using UnityEngine;

public class BakeToOnce : MonoBehaviour {
    [SerializeField]
    private MB3_MeshBaker myMB;
    [SerializeField]
    private GameObject[] bakeParts;
    [SerializeField]
    private Material[] mySkins;
    [SerializeField]
    private bool shadow;
    [SerializeField]
    private bool resultToParent;
    [SerializeField]
    private bool statickObtacle;

    private Renderer mySMR;

	void Start () {
        CombineGun();
	}
    void CombineGun()
    {
        myMB.AddDeleteGameObjects(bakeParts, null, true);
        myMB.Apply();
        if (shadow == false)
            myMB.meshCombiner.resultSceneObject.GetComponentInChildren<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        else
        {
            myMB.meshCombiner.resultSceneObject.GetComponentInChildren<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            myMB.meshCombiner.resultSceneObject.GetComponentInChildren<Renderer>().reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        }
        // Gives Player_Controller, when one is on this object, the merged object as its myMesh.
        if (GetComponent<Player_Controller>() != null)
        {
            GetComponent<Player_Controller>().myMesh = myMB.meshCombiner.resultSceneObject;
        }
        // Layer 8 is set only when a Hungar_Camera instance exists. Otherwise the merged renderer
        // keeps its layer.
        if(Hungar_Camera.init != null)
        myMB.meshCombiner.resultSceneObject.GetComponentInChildren<Renderer>().gameObject.layer = 8;
        myMB.meshCombiner.resultSceneObject.GetComponentInChildren<Renderer>().reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        if (!statickObtacle)
        {
            // mySMR is kept only for objects that are not static obstacles. For static ones
            // SwitchTexture logs an error and does nothing.
            mySMR = myMB.meshCombiner.resultSceneObject.GetComponentInChildren<Renderer>();
            mySMR.material = mySkins[Core.GetActiveSkin(Core.myData.currentGun)];
        }
        if (resultToParent)
            myMB.meshCombiner.resultSceneObject.transform.SetParent(this.transform);
    }
    public void ClearMesh()
    {
        Destroy(myMB.meshCombiner.resultSceneObject);
    }

    /// <summary>
    /// _num indexes mySkins, the same array Core.GetActiveSkin picks from at bake time.
    /// </summary>
    internal void SwitchTexture(int _num)
    {
        if (mySMR == null)
        {
            Debug.LogError("SMR == null");
            return;
        }
        mySMR.material = mySkins[_num];
    }
    public void ShowGUN(bool _value)
    {
        myMB.meshCombiner.resultSceneObject.SetActive(_value);
    }
}
