/*
 * Gathers extension helpers that UI and scene code call on GameObject and Transform: loading and
 * cloning prefabs through ResourceManager, building named child objects from fixed prefab paths,
 * chainable transform setters, and a per-object key/value store. Several helpers share one
 * pattern: fetch a component and add it only if it is missing, so repeated calls reuse one
 * TweenController or KVSComponent per object. Cloning always instantiates first, then reparents,
 * then writes local values, because SetParent would otherwise alter values written before it.
 */
using System;
using briteren.framework.resource;
using briteren.framework.input;
using UnityEngine;
using briteren.framework.logger;
using briteren.framework.util.tween;
using briteren.framework.util;

public static class GameObjectExtentions
{

	public static void DestroyChildren(this GameObject gameObject)
	{
		// Iterates from the last child down because DestroyImmediate removes the child at once,
		// which would shift the remaining indices under a forward loop.
		for (int index = gameObject.transform.childCount - 1; index >= 0; index--)
		{
			GameObject.DestroyImmediate(gameObject.transform.GetChild(index).gameObject);
		}
	}

	public static T Load<T>(this GameObject gameObject, string path, GameObject parent) where T : MonoBehaviour
	{
		GameObject clone = gameObject.Load(path, parent);

		// A failed prefab load yields null here; a clone that lacks T also yields null, from
		// GetComponent.
		if (clone == null)
		{
			return null;
		}

		return clone.GetComponent<T>();
	}

	public static GameObject Load(this GameObject gameObject, string path, GameObject parent)
	{
        // Loads the prefab asset and clones it under parent, keeping the prefab's own local
        // position, rotation and scale.
        GameObject go = ResourceManager.Load<GameObject>(path);

        if (go != null)
		{
            return go.Clone(parent);
		}
		
        return null;
	}

	public static GameObject Clone(this GameObject gameObject, GameObject parent)
	{
		// Uses the source object's local transform values, so the clone keeps its prefab-relative
		// placement after reparenting.
		return gameObject.Clone(parent, 
			gameObject.transform.localPosition, 
			gameObject.transform.localRotation, 
			gameObject.transform.localScale);
	}

	public static GameObject Clone(this GameObject gameObject, GameObject parent, Vector3 localPosition)
	{
		return gameObject.Clone(parent, 
			localPosition, 
			gameObject.transform.localRotation, 
			gameObject.transform.localScale);
	}
	
	public static GameObject Clone(this GameObject gameObject, GameObject parent, 
						           Vector3 localPosition, Quaternion localRotation, Vector3 localScale)
	{
		var go = GameObject.Instantiate(gameObject);
		
		if (parent != null)
		{
            // SetParent keeps world position by default, which is why local position and rotation
            // are overwritten right after it.
            go.transform.SetParent(parent.transform);
		}

        go.transform.localPosition = localPosition;
        go.transform.localRotation = localRotation;

		if (parent != null)
		{
			RectTransform a = parent.GetComponent<RectTransform>();
			RectTransform b = go.GetComponent<RectTransform>();
			
			if (a != null && b != null)
			{
				// When both parent and clone are UI rects, the clone takes the parent's sizeDelta;
				// for example a 200x100 parent makes the clone 200x100 as well.
				b.sizeDelta = a.sizeDelta;
			}
		}

        // Scale is written last so that neither reparenting nor the size copy leaves an adjusted
        // value behind.
        go.transform.localScale = localScale;

        return go;
	}

    public static GameObject CloneEx(this GameObject gameObject, GameObject parent, 
                                     Vector3 localPosition, Quaternion localRotation)
    {
        // Matches Clone but writes no scale and copies no RectTransform size, so localScale stays
        // whatever SetParent produced.
        var go = GameObject.Instantiate(gameObject);

        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }

        go.transform.localPosition = localPosition;
        go.transform.localRotation = localRotation;

        return go;
    }

    public static void SetLayer(this GameObject gameObject, int layer)
    {
        // GetComponentsInChildren includes the root's own Transform but skips inactive children by
        // default, so inactive descendants keep their old layer.
        foreach (var transform in gameObject.GetComponentsInChildren<Transform>())
        {
            transform.gameObject.layer = layer;
        }
    }

    public static TweenController tweenController(this GameObject gameObject)
    {
        // Returns the existing controller when there is one, so every caller shares a single
        // TweenController per object.
        var controller = gameObject.GetComponent<TweenController>();

        if (controller == null)
        {
            controller = gameObject.AddComponent<TweenController>();
        }

        return controller;
    }

    public static T loadPrefabFromResources<T>(this GameObject parent, string prefabPath) where T : Component
    {
        return ResourceManager.Instanciate<T>(prefabPath, parent);
    }

    public static void SetLocalPosX(this Transform transform, float x)
    {
        var position = transform.localPosition;
        position.x = x;
        transform.localPosition = position;
    }

    public static void SetLocalPosY(this Transform transform, float y)
    {
        var position = transform.localPosition;
        position.y = y;
        transform.localPosition = position;
    }

    public static void SetPosX(this Transform transform, float x)
    {
        var position = transform.position;
        position.x = x;
        transform.position = position;
    }

    public  static GameObject createEmptyGameObject(this GameObject self, string name)
    {
        // Instantiates the Empty prefab under self and renames it; createAnchor calls this too, so
        // both produce the same kind of object.
        GameObject gameObject = ResourceManager.Instanciate("Prefabs/Empty", self);
        Debug.Assert(gameObject != null);
        gameObject.name = name;
        return gameObject;
    }
    
    public  static GameObject createAnchor(this GameObject self, string name)
    {
        return self.createEmptyGameObject(name);
    }
    
    public  static GameObject createFullRegion(this GameObject self, string name)
    {
        GameObject gameObject = ResourceManager.Instanciate("Prefabs/FullRegion", self);
        Debug.Assert(gameObject != null);
        gameObject.name = name;
        return gameObject;
    }

    public  static GameObject createRegion(this GameObject self, string name)
    {
        GameObject gameObject = ResourceManager.Instanciate("Prefabs/Region", self);
        Debug.Assert(gameObject != null);
        gameObject.name = name;
        return gameObject;
    }
    
    /// <summary>
    /// These setters return self so that calls can be chained after a create call.
    /// </summary>
    public  static GameObject setLocalPosition(this GameObject self, Vector3 localPosition)
    {
        self.transform.localPosition = localPosition;
        return self;
    }

    public  static GameObject setlocalRotation(this GameObject self, Quaternion localRotation)
    {
        self.transform.localRotation = localRotation;
        return self;
    }

    public  static GameObject setlocalScale(this GameObject self, Vector3 localScale)
    {
        self.transform.localScale = localScale;
        return self;
    }

    private static KVSComponent kvs(this GameObject gameObject)
    {
        // Every key/value helper below goes through this lazily added component, so values set
        // through one helper are visible to all the others on the same object.
        var kvs = gameObject.GetComponent<KVSComponent> ();
        if (kvs == null) {
            kvs = gameObject.AddComponent<KVSComponent>();
        }
        return kvs;
    }

    public static void set(this GameObject gameObject, string key, object value) {
        gameObject.kvs().set(key, value);
    }

    public static object get(this GameObject gameObject, string key) {
        return gameObject.kvs().get(key);
    }

    public static bool is_type(this GameObject gameObject, string type) {
        // The type tag sits under the reserved "__type__" key; object.Equals compares strings by
        // value, and an object with no tag matches only a null type.
        return object.Equals(gameObject.kvs().get("__type__"), type);
    }

    public static void type(this GameObject gameObject, string type) {
        gameObject.kvs().set("__type__", type);
    }

    /// <summary>
    /// Two overloads split delegates for reference types from those for value types, so the
    /// constraint on T picks the KVS method that matches.
    /// </summary>
    public static void execute<T>(this GameObject gameObject, string key, KVS.EXECUTE_DELEGATE_C<T> execute_delegate) where T : class {
        gameObject.kvs().execute(key, execute_delegate);
    }

    public static void execute<T>(this GameObject gameObject, string key, KVS.EXECUTE_DELEGATE_S<T> execute_delegate) where T : struct {
        gameObject.kvs().execute(key, execute_delegate);
    }

	public static void attachInputBlocker(this GameObject gameObject)
	{
		// Adds a new InputEventBlocker on every call, with no existence check, so two calls leave
		// two blockers.
		gameObject.AddComponent<InputEventBlocker>();
	}
}
