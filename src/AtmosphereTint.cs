using UnityEngine;

[ExecuteInEditMode]
public class AtmosphereTint : MonoBehaviour {
	public Color color;
	
	Material sharedMaterial;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (sharedMaterial == null) {
			// Copies the material once so the tint does not change the shared asset or other
			// renderers.
			sharedMaterial = new Material(renderer.sharedMaterial);
		}
		
		sharedMaterial.SetColor("_TintColor", color);
		renderer.sharedMaterial = sharedMaterial;
	}
}
