/*
 * Keeps app-wide services on one singleton component. It polls network reachability on a timer and
 * tells registered listeners and an optional callback only when the state flips. It also ties app
 * lifecycle events to tracking, Gaia uploads and a local reminder notification. On losing focus or
 * quitting it logs the interrupt or exit, reserves a Gaia key and flushes queued events when
 * reachable, then schedules the reminder; regaining focus logs the resume and cancels that
 * reminder. The listener list is static, so registrations exist apart from any instance, while
 * getTracking needs the singleton instance to exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.Xml.Schema;

// Just a wrapper for all game related data as static member.
public class Globals : Singleton<Globals>
{
		/// <summary>
		/// Seconds between reachability checks in Update.
		/// </summary>
		private static float NETWORK_CHECK_INTERVAL = 4.5f;
		public static float TIME_STAMP_CHECK_INTERVAL = 2.0f;
	
		// controls.
		private const int TWO_DAYS_NOTIF_ID = 0;
		/// <summary>
		/// 1440 minutes per day times two gives 2880 minutes, the delay passed to
		/// Gaia.sendNotification.
		/// </summary>
		private const int TWO_DAYS_IN_MINS = 1440 * 2;
	
		public bool didWatchAds;
		public bool isGaiaLinkedToFacebook;
		public GaiaServiceListener gaiaListener;

		// Internet checking.
		private Action m_noInternetCallback;

		public Action noInternetCallback {
				get { return m_noInternetCallback; }
				set { m_noInternetCallback = value;}
		}

		private TrackingData m_trackingData = new TrackingData ();
		/// <summary>
		/// Starts true, so if the device is offline at launch the first check counts as a change
		/// and takes the offline path.
		/// </summary>
		private bool m_hasInternetConnection = true;
		private static List<INetStatusListener> s_netListeners = new List<INetStatusListener> ();

		/// <summary>
		/// Starting at the full interval makes the first enabled Update run a check at once instead
		/// of waiting 4.5 seconds.
		/// </summary>
		private float m_connectionCheckTimer = NETWORK_CHECK_INTERVAL;

		private bool m_isCheckingInternet = true;
		public bool isCheckingInternet {
				get { return m_isCheckingInternet; }
				set {
						m_isCheckingInternet = value;
						// Resetting to the interval rather than zero means turning checking back
						// on triggers a check on the very next frame.
						m_connectionCheckTimer = NETWORK_CHECK_INTERVAL;
				}
		}

		public void Awake ()
		{
				base.initialize ();
		}

		void Update ()
		{
				if (!m_isCheckingInternet) {
						return;
				}

				// Time accumulates frame by frame; at 60 fps about 270 frames pass between checks.
				m_connectionCheckTimer += Time.deltaTime;
				if (m_connectionCheckTimer >= NETWORK_CHECK_INTERVAL) {
						m_connectionCheckTimer = 0.0f;

						// Internet connectivity alert listener.
						if (hasInternet ()) {
								// Only transitions are reported: while the state stays the same
								// across checks, listeners and the callback are not called again.
								if (!m_hasInternetConnection) {
										m_hasInternetConnection = true;
										callNetStatusListeners (true);
								}
						} else {
								if (m_hasInternetConnection) {
										m_hasInternetConnection = false;
										callNetStatusListeners (false);
					
										// The no-internet callback runs once per online-to-offline
										// transition, after the listeners have been told.
										if (m_noInternetCallback != null) {
												m_noInternetCallback ();
										}
								}
						}
				}
		}

		void OnApplicationFocus (bool hasFocus)
		{
				if (!hasFocus) {
					
						// Tracking play duration.
						m_trackingData.sendLogAppInterrupt ();

						// Send buffer data to server.
						if (hasInternet ()) {

								// Reserve Gaia key.
								Gaia.getGaiaKey ();

								// Upload all telemetric values.
								Gaia.flushEvents ();
						}

						sendPlayAgainNotification ();

				} else {
						// Tracking play duration.
						m_trackingData.sendLogAppResume ();

						// Cancel notification as we return to game.
						Gaia.cancelNotification (TWO_DAYS_NOTIF_ID);
				}
		}

		void OnApplicationPause (bool pauseStatus)
		{
		}

		void OnApplicationQuit ()
		{
				getTracking ().sendLogAppExit ();

				// Send buffer data to server.
				if (hasInternet ()) {
						// Reserve Gaia key.
						Gaia.getGaiaKey ();

						// Upload all telemetric values.
						Gaia.flushEvents ();
				}

				sendPlayAgainNotification ();
		}

		/// <summary>
		/// Does the same upload and reminder steps as OnApplicationQuit, then asks Unity to quit;
		/// the exit log goes through getTracking, so the singleton must exist.
		/// </summary>
		public static void QuitApplication ()
		{
				getTracking ().sendLogAppExit ();
		
				// Send buffer data to server.
				if (hasInternet ()) {
						// Reserve Gaia key.
						Gaia.getGaiaKey ();

						// Upload all telemetric values.
						Gaia.flushEvents ();
				}

				sendPlayAgainNotification ();
				Application.Quit ();
		}

		private static void sendPlayAgainNotification ()
		{
				// Skipped when the player has turned notifications off or localization is not
				// loaded yet, since the message text comes from the localization table.
				if (SaveHandler.instance.appSaveData.isNotifyEnabled &&
						LocalizationManager.getInstance () != null &&
						LocalizationManager.getInstance ().isLoaded) {
						Gaia.sendNotification (TWO_DAYS_NOTIF_ID, LocalizationManager.getInstance ().getStringValue ("notifycontent_001"), TWO_DAYS_IN_MINS); // Play again in 48 hours notification.
				}
		}

		public static bool hasInternet ()
		{
				// Reachability only says a network route exists, not that a server answers.
				return Application.internetReachability != NetworkReachability.NotReachable;
		}

		public static TrackingData getTracking ()
		{
				return instance.m_trackingData;
		}

		public static void addNetStatusListener (INetStatusListener p_listener)
		{
				// Duplicate registrations are ignored, so each listener is notified at most once
				// per change.
				if (!s_netListeners.Contains (p_listener)) {
						s_netListeners.Add (p_listener);
				}
		}

		public static void removeNetStatusListener (INetStatusListener p_listener)
		{
				s_netListeners.Remove (p_listener);
		}

		private void callNetStatusListeners (bool p_hasInternet)
		{
				foreach (INetStatusListener listener in s_netListeners) {
						listener.onNetStatusChange (p_hasInternet);
				}
		}

		private IEnumerator showNoInternetDialog ()
		{
				while (MainGameManager.getInstance ().scene != SCENE.MAIN_MENU) {
						yield return null;
				}

				// Show popup when internet is not available.
				if (!hasInternet ()) {
						OkPopup popup = PopupManager.getInstance ().showGenericPopup<OkPopup> (Constants.GenericPopup.OK_POPUP);
						string message = LocalizationManager.getInstance ().getStringValue ("internetprompt_001"); // Internet is not available error prompt.
						popup.setPopupMessage = message;
				}
		}

		/// <summary>
		/// Returns null when no singleton instance exists yet.
		/// </summary>
		public static Globals getActiveComponent ()
		{
				if (instance) {
						return instance.GetComponent<Globals> ();
				}
				return null;
		}

		/// <summary>
		/// Rejects the Gaia error marker and the empty string; any other text passes without being
		/// parsed as a time.
		/// </summary>
		public static bool isValidTimeStamp (string p_timeStamp)
		{
				if (p_timeStamp == GaiaService.GAIA_WEB_ERROR ||
						p_timeStamp == string.Empty) {
						return false;
				}
				return true;
		}
}
