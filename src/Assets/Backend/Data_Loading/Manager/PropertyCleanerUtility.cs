/*
 * Reshapes an imported property model for viewing, with each helper returning the object to keep
 * using. FixHierarchy rebuilds the model under a fresh root with a Level_01 child and shifts the
 * levels so Level_01 sits at the root's position. AddSpawnPoints expects that Level_01 child, so
 * FixHierarchy runs first. The other helpers add mesh colliders and switch every material to an
 * unlit shader.
 */
using UnityEngine;

public static class PropertyCleanerUtility
{
	///////////////////////////////////////////////////////////////////////
	public static GameObject FixHierarchy(GameObject propertyObject)
	{
		// The new root is created at the world origin with the old object's name.
		GameObject parent = new GameObject(propertyObject.name);

		// Child 0 is always taken, because reparenting removes it from the list and the next child
		// moves up.
		while (propertyObject.transform.childCount > 0)
		{
			propertyObject.transform.GetChild(0).transform.parent = parent.transform;
		}
		// The original object is destroyed immediately, so callers must use the returned object
		// from here on.
		Object.DestroyImmediate(propertyObject); 
		propertyObject = parent;
		// A model without a Level_01 child gets one, and every existing child is moved under it.
		Transform level1 = propertyObject.transform.FindChild("Level_01");

		if (level1 == null)
		{
			GameObject l1 = new GameObject("Level_01");
			while (propertyObject.transform.childCount > 0)
			{
				propertyObject.transform.GetChild(0).transform.parent = l1.transform;
			}
			l1.transform.parent = propertyObject.transform;
			level1 = l1.transform;
		}

		//Snap the structure to the floor
		Vector3 heightOffset = propertyObject.transform.position - level1.transform.position;
		// The offset is the root minus Level_01's position; with the root at the origin and
		// Level_01 at (0, 3, 0), every child moves by (0, -3, 0).
		for (int i = 0; i < propertyObject.transform.childCount; i++)
		{
			propertyObject.transform.GetChild(i).transform.position += heightOffset;
		}
		return propertyObject;
	}
	///////////////////////////////////////////////////////////////////////
	public static GameObject RemoveAnimator(GameObject propertyObject)
	{
		if (propertyObject.GetComponent<Animator>() != null)
		{
			Object.DestroyImmediate(propertyObject.GetComponent<Animator>());
		}
		return propertyObject;
	}
	///////////////////////////////////////////////////////////////////////
	//Adds a spawn point if they dont exist on all the levels
	public static GameObject AddSpawnPoints(GameObject propertyObject)
	{
		Transform level1 = propertyObject.transform.FindChild("Level_01");
		Transform level2 = propertyObject.transform.FindChild("Level_02");
		Transform level3 = propertyObject.transform.FindChild("Level_03");

		// Transform converts to true when FindChild found a child, so this is true only if a Spawn
		// already exists.
		bool level1Spawn = level1.FindChild("Spawn") ? true : false;
		
		if (!level1Spawn)
		{
			GameObject g = new GameObject("Spawn");
			g.transform.parent = level1;
			g.transform.localPosition = Vector3.zero;
		}

		// Level_02 and Level_03 are optional and get a Spawn only when present; Level_01 is
		// required.
		if (level2 != null)
		{
			bool level2Spawn = level2.FindChild("Spawn") ? true : false;
			
			if (!level2Spawn)
			{
				GameObject g = new GameObject("Spawn");
				g.transform.parent = level2;
				g.transform.localPosition = Vector3.zero;
			}
		}
		
		if (level3 != null)
		{
			bool level3Spawn = level3.FindChild("Spawn") ? true : false;
			
			if (!level3Spawn)
			{
				GameObject g = new GameObject("Spawn");
				g.transform.parent = level3;
				g.transform.localPosition = Vector3.zero;
			}
		}
		return propertyObject;
	}
	///////////////////////////////////////////////////////////////////////
	public static GameObject AddMeshColliders(GameObject propertyObject)
	{
		//Add colliders to everything that needs one
		for (int i = 0; i < propertyObject.transform.childCount; i++)
		{
			// Only objects directly under each level get a collider; deeper descendants are left
			// as they are.
			for (int x = 0; x < propertyObject.transform.GetChild(i).transform.childCount; x++)
			{
				Transform t = propertyObject.transform.GetChild(i).transform.GetChild(x);

				if (t.gameObject.GetComponent<MeshCollider>() == null)
				{
					t.gameObject.AddComponent<MeshCollider>();
				}
			}
		}
		return propertyObject;
	}
	///////////////////////////////////////////////////////////////////////
	public static GameObject ChangeMaterialShaders(GameObject propertyObject)
	{
		Renderer[] renderers = propertyObject.GetComponentsInChildren<Renderer>();

		foreach (Renderer r in renderers)
		{
			foreach (Material material in r.sharedMaterials)
			{
				// sharedMaterials are the material assets themselves, so the shader change also
				// reaches every other renderer using them.
				material.shader = Shader.Find("Unlit/Texture");
			}
		}
		return propertyObject;
	}
}
