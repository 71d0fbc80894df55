/*
 * Describes one promoted app: its name, link, target platforms and texture lists, plus a per-copy
 * cached availability flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Scripts.Engine.Promotion
{
	[Serializable]
	public struct PromotionEntry
	{
		public string name;
		public string url;
		public string objectName;
		public List<string> platforms;

		private bool? _available;

		public PromotionEntry(string appName, string appUrl, int index, List<string> availablePlatforms) {
			name = appName;
			// Pads the index to at least two digits. For example, index 3 and "Game" give
			// "03_Game", and index 123 gives "123_Game".
			objectName = string.Format("{0:00}_{1}", index, appName);
			url = appUrl;
			platforms = availablePlatforms;
			_available = null;

			PromotionTextures = new Dictionary<BannerOrientation, List<string>>();
		}

		public bool Available(string platform) {
			if (_available == null) {
				// Only the first call is evaluated. Later calls return the cached result even for
				// another platform, and because this is a struct the cache lives only in this
				// copy.
				_available = platforms.Contains(platform);
			}

			return (bool) _available;
		}

		public bool Valid {
			get {
				// Casting a null _available throws, so Available must have been called on this
				// same copy first.
				return (bool) _available && !string.IsNullOrEmpty(objectName) && !string.IsNullOrEmpty(url) && !string.IsNullOrEmpty(name);
			}
		}

		public override bool Equals(object other)
		{
			if (other is PromotionEntry) {
				var otherEntry = (PromotionEntry) other;
				// Equality uses only name and url. Platforms, objectName and textures are ignored.
				return name == otherEntry.name && url == otherEntry.url;
			}

			return false;
		}

		public Dictionary<BannerOrientation, List<string>> PromotionTextures;
	}
}
