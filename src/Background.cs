/*
 * Colors the background's two renderers from DataModel's per-index color lists.
 */
using UnityEngine;

public class Background : MonoBehaviour {

	public MeshRenderer render;
	public MeshRenderer childRender;

	const float CHANGE_DURATION = 10f;
	float delta;

	Color colorStart = Color.red;
	Color colorEnd = Color.green;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// The index selects matching entries of backStartColors and backEndColors; the main renderer
	/// takes the start color and the child renderer takes the end color.
	/// </summary>
	public void Play(int index)
	{
		colorStart = SingleInstance<DataModel>.Instance.backStartColors[index];
		colorEnd = SingleInstance<DataModel>.Instance.backEndColors[index];

		render.materials[0].color = SingleInstance<DataModel>.Instance.backStartColors[index];
		childRender.materials[0].color = SingleInstance<DataModel>.Instance.backEndColors[index];
	}
}
