/*
 * Places world-space health bars and status icons over tanks, taking them from FastPoolManager
 * pools and parenting them to this canvas. AddTank and RemoveTank keep two parallel lists, where
 * the bar at each index follows the tank at the same index. Update moves the bars and turns them
 * toward the camera. Attack and repair icons each run their own coroutine, which moves them every
 * 0.1 s and returns them to the pool. Instance and the camera are set in Awake, so callers must
 * not call in before it runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class WorldCanvas_Controller : MonoBehaviour {  //МИР РАДИ ПОЛОСОК ХП

  private List<GameObject> myHPTransforms = new List<GameObject>(); 
  private float delayTimer;

  private List<Transform> myTanksTransforms = new List<Transform>();
  private Transform camTransform;
  public static WorldCanvas_Controller Instance { get; private set; }

  public void Awake() {
    Instance = this;
    camTransform = Camera.main.transform;
  }

  void Update() {

    if (myHPTransforms == null || myHPTransforms.Count == 0) { return; }

    delayTimer += Time.deltaTime;
    // Facing is refreshed only about once a second, while positions below update every frame.
    if (delayTimer > 1) {
      for (int i = 0; i < myHPTransforms.Count; i++) {
        myHPTransforms[i].transform.LookAt(camTransform.position);
      }
      delayTimer = 0;
    }
    // Both lists must keep the same length and order; a destroyed bar or tank is skipped, not
    // removed.
    for (int i = 0; i < myHPTransforms.Count; i++) {
      if (myHPTransforms[i] != null && myTanksTransforms[i] != null)
        myHPTransforms[i].transform.position = myTanksTransforms[i].position;
    }

  }

  public void StartAttackIcon(Tank_Controller _tank) {
    var go = FastPoolManager.GetPool((int)Core.eFast_members_ID.attack_icon).FastInstantiate();
    go.transform.LookAt(camTransform.position);
    go.transform.SetParent(transform);
    go.transform.position = _tank.GetComponent<Tank_Controller>().GetGUIPoin().position;
    StartCoroutine(AttackIconLive(_tank, go.GetComponent<Image>()));
  }

  IEnumerator AttackIconLive(Tank_Controller _tc, Image _img) {
    // The icon goes back to the pool either when the tank is deactivated during an attack or when
    // AttackState turns false.
    while (_tc.AttackState()) {
      if (!_tc.gameObject.activeSelf) {
        FastPoolManager.GetPool((int)Core.eFast_members_ID.attack_icon).FastDestroy(_img.gameObject);
        yield break;
      };
      _img.transform.position = _tc.GetGUIPoin().position; //обновление позиции
      _img.transform.LookAt(camTransform.position);
      yield return new WaitForSeconds(0.1f);
    }

    FastPoolManager.GetPool((int)Core.eFast_members_ID.attack_icon).FastDestroy(_img.gameObject);

  }

  //особые
  public void AddRepairIcon(GameObject _tank) {
    GameObject go = FastPoolManager.GetPool((int)Core.eFast_members_ID.repear_icon).FastInstantiate();
    go.transform.LookAt(camTransform.position);
    go.transform.SetParent(transform);
    go.transform.position = _tank.GetComponent<Tank_Controller>().GetGUIPoin().position;
    StartCoroutine(RepairIconTimer(_tank.GetComponent<Tank_Controller>().GetGUIPoin(), go.GetComponent<Image>()));
  }
  IEnumerator RepairIconTimer(Transform _tr, Image _img) {
    // Fill falls by 0.01 per 0.1 s step. For example, after 5 s timer is 5 and fill is 0.5, and
    // the icon is pooled after about 100 steps.
    float timer = 10; //10 сек само ремонтирования      
    while (timer > 0) {
      _img.fillAmount = timer / 10;
      _img.transform.position = _tr.position; //обновление позиции
      _img.transform.LookAt(camTransform.position);
      yield return new WaitForSeconds(0.1f);
      timer -= 0.1f;
    }

    FastPoolManager.GetPool((int)Core.eFast_members_ID.repear_icon).FastDestroy(_img.gameObject);
  }




  public GameObject AddTank(Transform _tr) {
    myTanksTransforms.Add(_tr);

    GameObject go = FastPoolManager.GetPool((int)Core.eFast_members_ID.canvas_hp_activate).FastInstantiate();
    go.transform.LookAt(camTransform.position);
    go.transform.SetParent(this.transform);
    // The bar is returned inactive, so the caller decides when to show it.
    go.SetActive(false); //прячем селью не мешал
    myHPTransforms.Add(go);
    return go;
  }


  public void RemoveTank(Transform _tr) {
    // The index is looked up before the tank is removed so that the bar at the same index is
    // dropped. _tr must have been added, because IndexOf gives -1 otherwise and RemoveAt throws.
    myHPTransforms.RemoveAt(myTanksTransforms.IndexOf(_tr));
    myTanksTransforms.Remove(_tr);   
  }

  public void RemoveAllTanks() {    
    for(int i=0;i< myTanksTransforms.Count;i++) {
      Destroy(myHPTransforms[i]);
      Destroy(myTanksTransforms[i].gameObject);
    }
    myTanksTransforms.Clear();
    myHPTransforms.Clear();
    // With both lists null, Update returns at its null check.
    myTanksTransforms = null ;
    myHPTransforms = null;
  }

  public int GetLiveTanksCount() {
    return myTanksTransforms.Count;
  }


}
