// Stand-in for the Unity engine's built-in components and assets (audio, animation, rigidbody, renderer, collider, camera,
// particles, textures, text assets): they keep their state plainly and print what the player would see or hear.
using System.Collections.Generic;
using UnityStub;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	/// <summary>isPlaying: a clip (the source's own or a one-shot) is still sounding, in real time. A sound is printed only
	/// when it can be heard: the source's volume and the listener's above 0, or once the volume of a playing clip rises from 0.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		float vol = 1f;
		public float volume
		{
			get { return vol; }
			set
			{
				bool rising = vol <= 0 && value > 0;
				vol = value;
				if (rising && clip != null && Engine.realTime < mainEnd) Heard(clip);
			}
		}
		public float pitch = 1f;
		public bool loop;
		double mainEnd, shotEnd;

		public bool isPlaying { get { return Engine.realTime < mainEnd || Engine.realTime < shotEnd; } }
		public void Play()
		{
			if (clip == null) return;
			Heard(clip);
			mainEnd = loop ? double.MaxValue : Engine.realTime + clip.length;
		}
		public void Stop() { mainEnd = shotEnd = 0; }
		public void PlayOneShot(AudioClip shot)
		{
			if (shot == null) return;
			Heard(shot);
			shotEnd = System.Math.Max(shotEnd, Engine.realTime + shot.length);
		}
		void Heard(AudioClip sound)
		{
			if (volume > 0 && AudioListener.volume > 0) Engine.Print("sound " + name + ": " + sound.name);
		}
	}

	public sealed class AnimationClip : Object
	{
		public float length;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public sealed class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public int layer;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
	}

	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;

		public AnimationState this[string clipName]
		{
			get { AnimationState s; return states.TryGetValue(clipName, out s) ? s : null; }
		}
		public void AddClip(AnimationClip newClip, string newName)
		{
			states[newName] = new AnimationState { name = newName, clip = newClip };
			if (clip == null) clip = newClip;
		}
		public bool Play(string animation)
		{
			if (this[animation] == null) return false;
			Engine.Print("anim " + name + ": " + animation);
			return true;
		}
	}

	/// <summary>No physics is simulated: forces change the velocity, contacts come from the player.</summary>
	public sealed class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;

		// A mass of 1: every force mode adds the force to the velocity.
		void AddForce(Vector3 force)
		{
			if (!isKinematic) velocity += force;
		}
		public void AddRelativeForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z)); }
		// Spin is not simulated, so a torque changes nothing.
		public void AddRelativeTorque(Vector3 torque) { }
		public void AddRelativeTorque(float x, float y, float z, ForceMode mode) { }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 away = (transform.position - explosionPosition).normalized;
			AddForce((away + new Vector3(0, upwardsModifier * 0.01f, 0)) * explosionForce);
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
	}

	public sealed class Camera : Behaviour { }

	public sealed class GUITexture : Behaviour { }

	public sealed class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public int renderQueue;
		public Material() { }
		public Material(string name) { this.name = name; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public sealed class ParticleEmitter : Component
	{
		bool emitting;
		public bool emit
		{
			get { return emitting; }
			set { if (emitting != value) Engine.Print("particles " + name + ": " + (value ? "on" : "off")); emitting = value; }
		}
	}

	public sealed class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string name, string text) { this.name = name; this.text = text; }
	}
}
