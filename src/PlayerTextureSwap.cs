/*
 * When the character enters this trigger, marks it as a ghost and gives its skinned meshes the
 * ghost material with no shadows.
 */
using UnityEngine;

public class PlayerTextureSwap : MonoBehaviour {

	public Material ghost;

	void Start ()
	{
		
	}
	
	void Update ()
	{
	
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<Character>())
		{
			other.GetComponent<Character>().ghost = true;

			foreach(Transform child in other.transform)
			{
				foreach(Transform subChild in child.transform)
				{
					// Only renderers exactly three levels below the character are searched, so
					// shallower or deeper ones keep their material.
					foreach(Transform subSubChild in subChild.transform)
					{
						if(subSubChild.gameObject.GetComponent<SkinnedMeshRenderer>())
						{
							subSubChild.gameObject.GetComponent<SkinnedMeshRenderer>().material = ghost;
							subSubChild.gameObject.GetComponent<SkinnedMeshRenderer>().receiveShadows = false;
							subSubChild.gameObject.GetComponent<SkinnedMeshRenderer>().castShadows = false;
						}
					}
				}
			}
		}
	}
}
