using UnityEngine;

public class Sky_Controll : MonoBehaviour {
  [SerializeField] private Renderer myRend;
  [SerializeField] private Vector2 offset;
  [SerializeField] private float speed;

  private void Start() {
    myRend = this.GetComponent<Renderer>();
  }

  private void Update() {
    // The offset grows by speed per second on both axes.
    offset += Vector2.one * speed * Time.deltaTime;
    // Renderer.material gives this renderer its own material instance.
    myRend.material.SetTextureOffset("_MainTex", offset);
  }
}
