using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI.Panels
{
	/// <summary>
	/// Records the play and shares the video through EveryplayManager. The buttons follow what the
	/// recorder is ready for; without a recorder they stay disabled.
	/// </summary>
	public class UIEveryplayPanel : UIBasePanel
	{
		/// <summary>
		/// What a shared video tells about the level; a default value is not filled and is not sent.
		/// </summary>
		public struct EveryplayMetaData
		{
			private readonly int level;
			private readonly int stars;
			private readonly int health;
			private readonly bool filled;

			public EveryplayMetaData(int aLevel, int aStars, int aHealth)
			{
				level = aLevel;
				stars = aStars;
				health = aHealth;
				filled = true;
			}

			public bool Filled
			{
				get { return filled; }
			}

			public Dictionary<string, object> convertToDictionary()
			{
				return new Dictionary<string, object>()
				{
					{ "level", level },
					{ "stars", stars },
					{ "health", health }
				};
			}
		}

		public UIButton buttonRecord;
		public UIButton buttonFaceCam;
		public UIButton buttonShare;

		private EveryplayMetaData temporaryMetaData;

		public override UIPanelType PanelType
		{
			get { return UIPanelType.UIEveryplayPanel; }
		}

		/// <summary>
		/// Returns false when nothing was recording; otherwise the callback runs once the sharing view
		/// closes.
		/// </summary>
		public bool StopRecordingIfNeeded(EveryplayManager.SharingModalViewClosedCallback aCallback, EveryplayMetaData aMetaData)
		{
			return EveryplayManager.Instance != null && EveryplayManager.Instance.StopRecordingIfNeeded(aCallback, aMetaData);
		}

		public void SetTemporaryMetaData(EveryplayMetaData aMetaData)
		{
			temporaryMetaData = aMetaData;
		}

		public override void Refresh()
		{
			bool hasManager = EveryplayManager.Instance != null;
			SetEnabled(buttonRecord, hasManager && EveryplayManager.ReadyForRecording);
			SetEnabled(buttonFaceCam, hasManager && EveryplayManager.ReadyForRecording);
			SetEnabled(buttonShare, hasManager && EveryplayManager.SharingReady);
		}

		public override void OnEscape()
		{
			OnClose();
		}

		#region Call Backs

		public void OnRecord()
		{
			if (EveryplayManager.Instance != null)
			{
				EveryplayManager.Instance.ToggleRecording();
			}
			Refresh();
		}

		public void OnFaceCam()
		{
			if (EveryplayManager.Instance != null)
			{
				EveryplayManager.Instance.ToggleFaceRecording();
			}
		}

		public void OnShare()
		{
			if (EveryplayManager.Instance != null)
			{
				EveryplayManager.Instance.ShareVideo(temporaryMetaData);
			}
		}

		public void OnProfile()
		{
			if (EveryplayManager.Instance != null)
			{
				EveryplayManager.Instance.ShowEveryplayProfile();
			}
		}

		public void OnClose()
		{
			Hide();
		}

		#endregion

		protected override void OnEnable()
		{
			base.OnEnable();
			if (EveryplayManager.Instance != null)
			{
				EveryplayManager.Instance.EveryplayStateChanged += Refresh;
			}
			Refresh();
		}

		private void OnDisable()
		{
			if (EveryplayManager.Instance != null)
			{
				EveryplayManager.Instance.EveryplayStateChanged -= Refresh;
			}
		}

		private static void SetEnabled(UIButton aButton, bool isEnabled)
		{
			if (aButton != null)
			{
				aButton.isEnabled = isEnabled;
			}
		}
	}
}
