/*
 * Builds scene objects in code through chained extension methods. Obj creates and places a
 * GameObject. With, Box, Sprite, Text, Turn and Tag each change that object and return it, so one
 * expression can set up a whole object. With runs its wiring callback as soon as the component is
 * added, so the callback can reach only objects made before it.
 */
using System;
using UnityEngine;

namespace Example
{
	// The small helper that the scenes are built with: objects, their components and wiring.
	internal static class Build
	{
		internal static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
		{
			var go = new GameObject(name);
			if (parent != null) {
				go.transform.SetParentKeepLocal(parent.transform);
			}
			// Set after parenting, so x, y and z are local to the parent.
			go.transform.localPosition = new Vector3(x, y, z);
			go.SetActive(active);
			return go;
		}

		// Kept out of the scene: only ever instantiated.
		internal static GameObject Prefab(string name, float x = 0, float y = 0, float z = 0)
		{
			GameObject go = Obj(name, null, x, y, z);
			go.prefab = true;
			return go;
		}

		internal static GameObject With<T>(this GameObject go, Action<T> wire = null) where T : Component
		{
			T component = go.AddComponent<T>();
			wire?.Invoke(component);
			return go;
		}

		internal static T Get<T>(this GameObject go) => go.GetComponent<T>();

		// A collider box, tall in y unless given.
		internal static GameObject Box(this GameObject go, float x, float y = 1, float z = 0.3f) => go.With<Collider>(c => c.size = new Vector3(x, y, z));

		/// <summary>
		/// Without a name, the sprite is named after the object.
		/// </summary>
		internal static GameObject Sprite(this GameObject go, string sprite = null) => go.With<SpriteRenderer>(s => s.sprite = Blank(sprite ?? go.name));

		internal static GameObject Text(this GameObject go, string text = "") => go.With<GUIText>(t => t.text = text);

		internal static GameObject Turn(this GameObject go, float yaw)
		{
			go.transform.localRotation = Quaternion.Euler(0, yaw, 0);
			return go;
		}

		internal static GameObject Tag(this GameObject go, string tag)
		{
			go.tag = tag;
			return go;
		}

		// Blank placeholder art.
		internal static Sprite Blank(string name) => new Sprite(name);

		internal static Camera MainCamera(GameObject parent, float x, float y, float z, float size)
		{
			// The scene stands are themselves turned 180, so this adds up to a yaw of 360 and the
			// camera faces +z, as an unparented camera does at yaw 0.
			GameObject go = Obj("Main Camera", parent, x, y, z).Turn(parent == null ? 0 : 180).With<Camera>(c => c.orthographicSize = size);
			return go.Get<Camera>();
		}
	}
}
