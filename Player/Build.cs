// What the scene builders share: objects, components and assets as a scene file would declare them.
using UnityEngine;
using UnityStub;

namespace Player
{
	public static class Build
	{
		/// <summary>A scene object at a local position under its parent.</summary>
		public static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		/// <summary>A template outside the scene, for Instantiate.</summary>
		public static GameObject Prefab(string name) { return Engine.Prefab(name); }

		public static T Add<T>(GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

		/// <summary>A sound: the blank placeholder in Resources of that name.</summary>
		public static AudioClip Clip(string name) { return (AudioClip)Resources.Load(name); }

		public static AudioClip[] Clips(params string[] names)
		{
			AudioClip[] clips = new AudioClip[names.Length];
			for (int i = 0; i < names.Length; i++) clips[i] = Clip(names[i]);
			return clips;
		}

		public static SpriteText Text(string name, GameObject parent)
		{
			return Add<SpriteText>(Go(name, parent));
		}

		public static PackedSprite Sprite(GameObject go, params string[] animations)
		{
			PackedSprite sprite = Add<PackedSprite>(go);
			sprite.animations = animations;
			return sprite;
		}

		/// <summary>A button whose tap sends the method to the target.</summary>
		public static T Button<T>(string name, GameObject parent, GameObject target, string method) where T : UIButtonBase, new()
		{
			T button = Add<T>(Go(name, parent));
			button.target = target;
			button.method = method;
			return button;
		}

		/// <summary>An Animation with clips of the given names, each lasting the given seconds.</summary>
		public static Animation Anim(GameObject go, float seconds, params string[] clips)
		{
			Animation anim = Add<Animation>(go);
			foreach (string clip in clips) anim.AddClip(new AnimationClip(clip, seconds), clip);
			return anim;
		}
	}
}
