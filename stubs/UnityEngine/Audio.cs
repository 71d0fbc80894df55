// Stand-in for UnityEngine.AudioClip and AudioSource (engine outside code): state holders with no
// sound. A source plays for its clip's length in unscaled time, as audio ignores timeScale.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		/// <summary>In seconds; a placeholder clip is silent and 0 long.</summary>
		public float length { get; private set; }

		internal AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		bool playing;
		float playedAt;
		float oneShotsUntil;

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;

		public bool isPlaying
		{
			get
			{
				float now = Time.unscaledTime;
				return now < oneShotsUntil || (playing && clip != null && (loop || now < playedAt + clip.length / Math.Max(Math.Abs(pitch), 0.01f)));
			}
		}

		public void Play()
		{
			playing = true;
			playedAt = Time.unscaledTime;
		}

		public void Stop()
		{
			playing = false;
			oneShotsUntil = 0f;
		}

		/// <summary>Plays the clip over whatever the source plays, without changing its clip.</summary>
		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
		{
			if (oneShot != null)
			{
				oneShotsUntil = Math.Max(oneShotsUntil, Time.unscaledTime + oneShot.length);
			}
		}

		internal override void ObjectActivated()
		{
			if (playOnAwake && enabled && clip != null)
			{
				Play();
			}
		}

		internal override void ObjectDeactivated()
		{
			Stop();
		}
	}
}
