using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers for building scene objects in code: placeholder art (named materials, clips and
/// animation states), colliders in world units and components.
/// </summary>
public static class Build
{
    /// <summary>An object at (x, y, z); with a parent, the position is local to it.</summary>
    public static GameObject Obj(string name, float x, float z, Transform parent = null, float y = 0)
    {
        var go = new GameObject(name);
        if (parent != null) { go.transform.parent = parent; }
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static GameObject Tagged(this GameObject go, string tag)
    {
        go.tag = tag;
        return go;
    }

    public static GameObject Inactive(this GameObject go)
    {
        go.active = false;
        return go;
    }

    public static T Add<T>(this GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

    public static Material Mat(string name) { return new Material(name); }

    public static List<Material> Mats(string prefix, int count)
    {
        var list = new List<Material>();
        for (int i = 0; i < count; i++) { list.Add(Mat(prefix + i)); }
        return list;
    }

    public static AudioClip Clip(string name, float length = 0.5f) { return new AudioClip(name, length); }

    public static List<AudioClip> Clips(string prefix, int count)
    {
        var list = new List<AudioClip>();
        for (int i = 0; i < count; i++) { list.Add(Clip(prefix + i)); }
        return list;
    }

    /// <summary>A renderer showing the named material.</summary>
    public static GameObject Art(this GameObject go, string material, bool shown = true)
    {
        Renderer r = go.AddComponent<Renderer>();
        r.material = Mat(material);
        r.enabled = shown;
        return go;
    }

    public static GameObject Text(this GameObject go, string text, bool shown = true)
    {
        go.AddComponent<TextMesh>().text = text;
        return go.Art("Font", shown);
    }

    /// <summary>A box of this width (x) and depth (z) in world units at scale 1, a trigger unless solid.</summary>
    public static GameObject Box(this GameObject go, float width, float depth, bool solid = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(width, 40, depth);
        box.isTrigger = !solid;
        return go;
    }

    public static GameObject Sphere(this GameObject go, float radius, bool solid = false)
    {
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        sphere.radius = radius;
        sphere.isTrigger = !solid;
        return go;
    }

    public static GameObject Anim(this GameObject go, params string[] states)
    {
        Animation animation = go.AddComponent<Animation>();
        foreach (string state in states) { animation.AddState(state, 1); }
        return go;
    }

    /// <summary>Every state loops and plays from the load, as Unity's Play Automatically does.</summary>
    public static GameObject Looping(this GameObject go)
    {
        foreach (AnimationState state in go.animation) { state.wrapMode = WrapMode.Loop; }
        go.animation.Play();
        return go;
    }

    public static GameObject Sound(this GameObject go, string clip, float length = 0.5f)
    {
        go.AddComponent<AudioSource>().clip = Clip(clip, length);
        return go;
    }

    public static GameObject Scaled(this GameObject go, float x, float y, float z)
    {
        go.transform.localScale = new Vector3(x, y, z);
        return go;
    }
}
