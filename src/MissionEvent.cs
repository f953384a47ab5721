/*
 * Tracks one mission's progress from gameplay events and reports completion through a callback
 * that receives the mission index. The constructor stores the mission and difficulty, then
 * initEvent attaches at most one handler, chosen by the mission type, to one of the typed
 * value-change events. The public on...ValueChanged methods forward each game event to its
 * matching event object, so only the channel tied to this mission's type reaches a handler. Each
 * handler folds the new value into a running total or a per-character slot and copies it into
 * m_progress. Once the total reaches the objective for the stored difficulty, or the cheat flag is
 * set, the handler marks the mission completed and invokes the callback. resetProgress clears all
 * counters so the same instance and its subscriptions can be reused.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Com.Fenlaria.Planetguy;

public class MissionEvent
{
		private int m_missionIdx = -1;
		private Mission m_mission;
		private bool m_missionCompleted = false;
		/// <summary>
		/// Invoked with m_missionIdx whenever a handler finds the objective met. A later event that
		/// meets the test again calls it again, since no handler checks m_missionCompleted first.
		/// </summary>
		private Action <int> m_callback;
		private int m_totalCoins = 0;
		private int m_totalGifts = 0;
		private int m_numberOfTimes = 0;
		private int m_totalScore = 0;
		private float m_distanceTravelTotal = 0.0f;
		private float m_airTime = 0.0f;
		private float m_progress = 0.0f;
		/// <summary>
		/// Set by the rider, journey, partner and treasurer entry points on every call. Any value
		/// above zero makes those handlers also credit the Woodstock slot. It keeps its last value
		/// until the next such call or resetProgress.
		/// </summary>
		private int m_woodstockEquipped = 0;
		private Constants.MissionDifficultyIds m_missionDifficulty = Constants.MissionDifficultyIds.NONE;
		/// <summary>
		/// One event channel per kind of game value; initEvent subscribes to at most one of them.
		/// </summary>
		private MissionValueChangeEvent <Constants.CharacterIds, int> m_spinChangedEvent = new MissionValueChangeEvent<Constants.CharacterIds, int> ();
		private MissionValueChangeEvent <Constants.CharacterIds, int> m_coinChangedEvent = new MissionValueChangeEvent<Constants.CharacterIds, int> ();
		private MissionValueChangeEvent <Constants.CharacterIds, int> m_giftChangedEvent = new MissionValueChangeEvent<Constants.CharacterIds, int> ();

		private MissionValueChangeEvent <Constants.CharacterIds, float> m_distanceValueChangedEvent = new MissionValueChangeEvent<Constants.CharacterIds, float> ();
		private MissionValueChangeEvent <Constants.CharacterIds, float> m_flierValueChangedEvent = new MissionValueChangeEvent<Constants.CharacterIds, float> ();
		private MissionValueChangeEvent <Constants.CharacterIds, int> m_partyValueChangedEvent = new MissionValueChangeEvent<Constants.CharacterIds, int> ();
		private MissionValueChangeEvent <Constants.CharacterIds, int> m_riderValueChangedEvent = new MissionValueChangeEvent<Constants.CharacterIds, int> ();
		private MissionValueChangeEvent <Constants.CharacterIds, float> m_journeyValueChangedEvent = new MissionValueChangeEvent<Constants.CharacterIds, float> ();
		private MissionValueChangeEvent <Constants.CharacterIds, float> m_partnerValueChangedEvent = new MissionValueChangeEvent<Constants.CharacterIds, float> ();
		private MissionValueChangeEvent <Constants.CharacterIds, int> m_treasurerValueChangedEvent = new MissionValueChangeEvent<Constants.CharacterIds, int> ();

		/// <summary>
		/// Forces the completion test in every handler to pass; set only by cheatComplete and
		/// cleared by resetProgress.
		/// </summary>
		private bool m_cheat = false;
		/// <summary>
		/// Holds whichever handler initEvent bound for this mission type (one of the two, or
		/// neither), so cheatComplete can run it directly without a game event.
		/// </summary>
		private Action<Constants.CharacterIds, int> m_cheatActionIntParam = null;
		private Action<Constants.CharacterIds, float> m_cheatActionfloatParam = null;
		/// <summary>
		/// Per-character running totals for the rider, journey, partner and treasurer types, built
		/// by initRideAllCharactersMission. It stays null for other types, whose handlers never
		/// read it. The slot index equals the character id, except for partner missions, where it
		/// is the id plus one.
		/// </summary>
		private List<Tuple <Constants.CharacterIds, float>> m_rideAllCharacterList = null;

		public MissionEvent (int p_missionId, Mission p_mission, Constants.MissionDifficultyIds p_difficulty, Action <int> p_callback)
		{
				m_missionIdx = p_missionId;
				m_mission = p_mission;
				m_missionDifficulty = p_difficulty;
				m_callback = p_callback;
				initEvent ();
		}

		/// <summary>
		/// Zeroes every counter and the per-character totals, and clears both the completion and
		/// cheat flags. Handler subscriptions and the list itself are kept, so events after this
		/// count from zero.
		/// </summary>
		public void resetProgress ()
		{
				m_totalCoins = 0;
				m_totalGifts = 0;
				m_numberOfTimes = 0;
				m_totalScore = 0;
				m_distanceTravelTotal = 0.0f;
				m_airTime = 0.0f;
				m_progress = 0.0f;
				m_woodstockEquipped = 0;
				m_missionCompleted = false;
				m_cheat = false;
				resetCharactersProgression ();
		}

		public Mission mission {
				get {
						return m_mission;
				}
		}

		public bool isMissionCompleted {
				get {
						return m_missionCompleted;
				}
		}

		public float progress {
				get {
						return m_progress;
				}
		}

		/// <summary>
		/// Sets the cheat flag first, then calls the bound handler with Woodstock and a zero value
		/// so it reaches its completion branch immediately. PARTY missions bind no cheat action, so
		/// for them completion waits for the next party event that reaches a subscribed handler.
		/// </summary>
		public void cheatComplete ()
		{
				m_cheat = true;
				if (m_cheatActionIntParam != null) {
						m_cheatActionIntParam (Constants.CharacterIds.CHARID_WOODSTOCK, 0);
				}

				if (m_cheatActionfloatParam != null) {
						m_cheatActionfloatParam (Constants.CharacterIds.CHARID_WOODSTOCK, 0.0f);
				}
		}

		/// <summary>
		/// Each entry point forwards to one event object and has an effect only when initEvent
		/// subscribed this mission's handler to that object.
		/// </summary>
		public void onDistanceValueChanged (Constants.CharacterIds p_charEquipped, float p_distance)
		{
				m_distanceValueChangedEvent.invokeEvent (p_charEquipped, p_distance);
		}

		public void onCoinValueChanged (Constants.CharacterIds p_charEquipped, int p_newCoins)
		{
				m_coinChangedEvent.invokeEvent (p_charEquipped, p_newCoins);
		}

		public void onSpinValueChanged (Constants.CharacterIds p_charEquipped, int p_spin)
		{
				m_spinChangedEvent.invokeEvent (p_charEquipped, p_spin);
		}

		public void onGiftValueChanged (Constants.CharacterIds p_charEquipped, int p_newGift)
		{
				m_giftChangedEvent.invokeEvent (p_charEquipped, p_newGift);
		}

		public void onAirTimeValueChanged (Constants.CharacterIds p_charEquipped, float p_timeInAir)
		{
				m_flierValueChangedEvent.invokeEvent (p_charEquipped, p_timeInAir);
		}

		public void onPartyValueChanged (Constants.CharacterIds p_charEquipped, int p_params = 0)
		{
				m_partyValueChangedEvent.invokeEvent (p_charEquipped, p_params);
		}

		/// <summary>
		/// The Woodstock flag is stored before the event fires because the handler reads it during
		/// the same call; the journey, partner and treasurer entry points follow the same order.
		/// </summary>
		public void onRiderValueChanged (Constants.CharacterIds p_charEquipped, int p_params = 0, int p_woodstockEquipped = 0)
		{
				m_woodstockEquipped = p_woodstockEquipped;
				m_riderValueChangedEvent.invokeEvent (p_charEquipped, p_params);
		}

		public void onJourneyValueChanged (Constants.CharacterIds p_charEquipped, float p_distance, int p_woodstockEquipped)
		{
				m_woodstockEquipped = p_woodstockEquipped;
				m_journeyValueChangedEvent.invokeEvent (p_charEquipped, p_distance);
		}

		public void onPartnerValueChanged (Constants.CharacterIds p_charEquipped, float p_distance, int p_woodstockEquipped)
		{
				m_woodstockEquipped = p_woodstockEquipped;
				m_partnerValueChangedEvent.invokeEvent (p_charEquipped, p_distance);
		}

		public void onTreasurerValueChanged (Constants.CharacterIds p_charEquipped, int p_newCoins, int p_woodstockEquipped)
		{
				m_woodstockEquipped = p_woodstockEquipped;
				m_treasurerValueChangedEvent.invokeEvent (p_charEquipped, p_newCoins);
		}

		/*
	 * private to class
	 */
		private void initEvent ()
		{
				// Events of other kinds still arrive through the public methods but reach no
				// handler here. The ride-all list is built only for the four types whose handlers
				// read per-character slots.
				switch (m_mission.type) {
				case Constants.MissionTypeIds.DISTANCE:
						m_distanceValueChangedEvent.addEvent (distanceMissionEvent);
						m_cheatActionfloatParam = distanceMissionEvent;
						break;
				case Constants.MissionTypeIds.RIDER:
						m_riderValueChangedEvent.addEvent (riderMissionEvent);
						initRideAllCharactersMission (false);
						m_cheatActionIntParam = riderMissionEvent;
						break;
				case Constants.MissionTypeIds.JOURNEY:
						m_journeyValueChangedEvent.addEvent (journeyMissionEvent);
						initRideAllCharactersMission (false);
						m_cheatActionfloatParam = journeyMissionEvent;
						break;

				case Constants.MissionTypeIds.PARTNER:
						m_partnerValueChangedEvent.addEvent (partnerMissionEvent);
						initRideAllCharactersMission (true);	//includes CHARID_NONE
						m_cheatActionfloatParam = partnerMissionEvent;
						break;

				case Constants.MissionTypeIds.DIZZY:		//Spin
						m_spinChangedEvent.addEvent (dizzyMissionEvent);
						m_cheatActionIntParam = dizzyMissionEvent;
						break;

				case Constants.MissionTypeIds.FLIER:
						m_flierValueChangedEvent.addEvent (flierMissionEvent);
						m_cheatActionfloatParam = flierMissionEvent;
						break;

				case Constants.MissionTypeIds.RICH:
						m_coinChangedEvent.addEvent (richMissionEvent);
						m_cheatActionIntParam = richMissionEvent;
						break;

				case Constants.MissionTypeIds.TREASURER:
						m_treasurerValueChangedEvent.addEvent (treasurerMissionEvent);
						initRideAllCharactersMission (false);
						m_cheatActionIntParam = treasurerMissionEvent;
						break;

				case Constants.MissionTypeIds.SANTA:
						m_giftChangedEvent.addEvent (santaMissionEvent);
						m_cheatActionIntParam = santaMissionEvent;
						break;

				case Constants.MissionTypeIds.PARTY:

						// PARTY picks its handler by sub-type; any other sub-type leaves every
						// event unsubscribed and binds no cheat action.
						if (m_mission.partyMissionType == PartyMissionTypeIds.GET_A_SCORE) {
								m_partyValueChangedEvent.addEvent (partyGetAScoreMissionEvent);
						} else if (m_mission.partyMissionType == PartyMissionTypeIds.PARTY_WITH_MFA) {
								m_partyValueChangedEvent.addEvent (partyWithMFAMissionEvent);
						}
						break;
				default:
						break;
				}
		}

		private void initRideAllCharactersMission (bool p_includeNone)
		{
				// Starting at -1 puts CHARID_NONE in slot 0, so the list holds nine entries and
				// each character's slot shifts to its id plus one. Starting at 0 gives eight
				// entries for ids 0 through 7, with slot equal to id.
				int startIdx = (p_includeNone ? -1 : 0);
				m_rideAllCharacterList = new List<Tuple<Constants.CharacterIds, float>> ();
				for (int i = startIdx; i <= 7; ++i) {
						m_rideAllCharacterList.Add (new Tuple<Constants.CharacterIds, float> ((Constants.CharacterIds)i, 0.0f));
				}
		}

		private void resetCharactersProgression ()
		{
				if (m_rideAllCharacterList == null) {
						return;
				}
		
				// Totals are assigned through the indexer onto the stored elements, so the list
				// keeps its length and character order.
				for (int i = 0; i < m_rideAllCharacterList.Count; ++i) {
						m_rideAllCharacterList [i].Second = 0.0f;
				}
		}

		/// <summary>
		/// Adds each reported distance to the running total regardless of character. Example:
		/// objective 5 with reports of 2.0 and 3.5 gives 5.5, which completes the mission and
		/// clamps progress to 5.
		/// </summary>
		private void distanceMissionEvent (Constants.CharacterIds p_friend, float p_disTravelInKms)
		{
				m_distanceTravelTotal += p_disTravelInKms;
				m_progress = m_distanceTravelTotal;
				float objectiveCount = m_mission.getObjectiveCount (m_missionDifficulty);
				if (m_distanceTravelTotal >= objectiveCount || m_cheat) {
						m_missionCompleted = true;
						m_progress = objectiveCount;
						m_callback (m_missionIdx);
				}
		}

		private void riderMissionEvent (Constants.CharacterIds p_friend, int p_params = 0)
		{
				// The cast truncates a fractional objective, so 4.7 becomes 4 and four rides
				// suffice.
				int objectiveCount = (int)m_mission.getObjectiveCount (m_missionDifficulty);
				Constants.CharacterIds charEquipped = m_mission.chracterEquipped;

				// Only slots 0 to 6 are searched for the reporting friend, and a friend id outside
				// them adds nothing here. The Woodstock slot 7 is credited separately below.
				for (int i = 0; i <= 6; ++i) {
						if (m_rideAllCharacterList [i].First == p_friend) {
								m_rideAllCharacterList [i].Second++;

								if (m_rideAllCharacterList [i].First == charEquipped) {
										m_progress = m_rideAllCharacterList [i].Second;
								}
				
								break;
						}
				}

				// Woodstock is counted from the flag, not from p_friend, so one event can credit
				// both the friend's slot and slot 7.
				if (m_woodstockEquipped > 0) {		//Also Woodstock available for count.
						m_rideAllCharacterList [7].Second++;		//or CHARID_WOODSTOCK

						if (m_rideAllCharacterList [7].First == charEquipped) {
								m_progress = m_rideAllCharacterList [7].Second;
						}
				}

				// The slot index is the equipped character's id. Example: equipped id 3 and
				// objective 2; two events with friend id 3 raise slot 3 to 2, which completes the
				// mission with progress set to 2.
				if ((m_rideAllCharacterList [(int)charEquipped].Second >= objectiveCount) || m_cheat) {
						m_missionCompleted = true;
						m_progress = objectiveCount;
						m_callback (m_missionIdx);
				}
		}

		private void journeyMissionEvent (Constants.CharacterIds p_friend, float p_distance)
		{
				int objectiveCount = (int)m_mission.getObjectiveCount (m_missionDifficulty);
				Constants.CharacterIds charEquipped = m_mission.chracterEquipped;

				// Same lookup as the rider handler, but each slot accumulates distance instead of
				// counting events.
				for (int i = 0; i <= 6; ++i) {
						if (m_rideAllCharacterList [i].First == p_friend) {
								m_rideAllCharacterList [i].Second += p_distance;
								if (m_rideAllCharacterList [i].First == charEquipped) {
										m_progress = m_rideAllCharacterList [i].Second;
								}
				
								break;  
						}
				}

				if (m_woodstockEquipped > 0) {		//Also Woodstock available for count.
						m_rideAllCharacterList [7].Second += p_distance;		//or CHARID_WOODSTOCK
						if (m_rideAllCharacterList [7].First == charEquipped) {
								m_progress = m_rideAllCharacterList [7].Second;
						}
				}

				// For a non-Woodstock character, progress keeps the accumulated distance on
				// completion; only the Woodstock branch clamps it to the objective.
				int indexOfCharEquippped = (int)charEquipped;
				if (charEquipped != Constants.CharacterIds.CHARID_WOODSTOCK) {
						if ((m_rideAllCharacterList [indexOfCharEquippped].Second >= objectiveCount) || m_cheat) {
								m_missionCompleted = true;
								m_callback (m_missionIdx);
						}
				} else {
						if ((m_rideAllCharacterList [7].Second >= objectiveCount) || m_cheat) {
								m_missionCompleted = true;
								m_progress = objectiveCount;
								m_callback (m_missionIdx);
						}
				}
		}

		private void partnerMissionEvent (Constants.CharacterIds p_friend, float p_distance)
		{
				int objectiveCount = (int)m_mission.getObjectiveCount (m_missionDifficulty);
				Constants.CharacterIds charEquipped = m_mission.chracterEquipped;
				int indexOfCharEquippped = (int)charEquipped + 1;		//Skip Constants.CharacterIds.CHARID_NONE

				// When Woodstock is the mission character, its distance accumulates in slot 8 only
				// while the Woodstock flag is set. Otherwise slot 8 is cleared.
				if (charEquipped == Constants.CharacterIds.CHARID_WOODSTOCK) {
						if (m_woodstockEquipped > 0) {
								m_rideAllCharacterList [8].Second += p_distance;
								if (m_rideAllCharacterList [8].First == charEquipped) {
										m_progress = m_rideAllCharacterList [8].Second;
								}
						} else {
								m_rideAllCharacterList [8].Second = 0.0f;
								m_progress = 0.0f;
						}
				} else {
						// A report from any other friend resets the equipped character's total to
						// zero, so the objective must be reached in an unbroken run of reports for
						// that character. Example: objective 10; reports of 4 and 7 complete it,
						// but a report for another friend between them resets the total to 0, and
						// the 7 alone falls short.
						if (m_rideAllCharacterList [indexOfCharEquippped].First == p_friend) {
								m_rideAllCharacterList [indexOfCharEquippped].Second += p_distance;
								m_progress = m_rideAllCharacterList [indexOfCharEquippped].Second;
						} else {
								m_rideAllCharacterList [indexOfCharEquippped].Second = 0.0f;
								m_progress = 0.0f;
						}
				}

				if ((m_rideAllCharacterList [indexOfCharEquippped].Second >= objectiveCount) || m_cheat) {
						m_missionCompleted = true;
						m_progress = objectiveCount;
						m_callback (m_missionIdx);
				}
		}

		/// <summary>
		/// Spin counts add up across events. The int total is compared with the float objective
		/// after implicit conversion.
		/// </summary>
		private void dizzyMissionEvent (Constants.CharacterIds p_friend, int p_numberOfTimes)
		{
				m_numberOfTimes += p_numberOfTimes;
				m_progress = m_numberOfTimes;
				float objectiveCount = m_mission.getObjectiveCount (m_missionDifficulty);
				if (m_numberOfTimes >= objectiveCount || m_cheat) {
						m_missionCompleted = true;
						m_progress = objectiveCount;
						m_callback (m_missionIdx);
				}
		}

		/// <summary>
		/// Works like the rich handler, summing gift counts instead of coins.
		/// </summary>
		private void santaMissionEvent (Constants.CharacterIds p_friend, int p_newGifts)
		{
				m_totalGifts += p_newGifts;
				m_progress = m_totalGifts;
				float objectiveCount = m_mission.getObjectiveCount (m_missionDifficulty);
				if (m_totalGifts >= objectiveCount || m_cheat) {
						m_missionCompleted = true;
						m_progress = objectiveCount;
						m_callback (m_missionIdx);
				}
		}

		/// <summary>
		/// Example: objective 100 coins; reports of 60 and 50 total 110, which completes the
		/// mission and shows progress as 100.
		/// </summary>
		private void richMissionEvent (Constants.CharacterIds p_friend, int p_newCoins)
		{
				m_totalCoins += p_newCoins;
				m_progress = m_totalCoins;
				float objectiveCount = m_mission.getObjectiveCount (m_missionDifficulty);
				if (m_totalCoins >= objectiveCount || m_cheat) {
						m_missionCompleted = true;
						m_progress = objectiveCount;
						m_callback (m_missionIdx);
				}
		}

		private void treasurerMissionEvent (Constants.CharacterIds p_friend, int p_newCoins)
		{
				int objectiveCount = (int)m_mission.getObjectiveCount (m_missionDifficulty);
				Constants.CharacterIds charEquipped = m_mission.chracterEquipped;
				int indexOfCharEquippped = (int)charEquipped;
				// With no character tied to the mission, the handler does nothing unless the cheat
				// flag is set.
				if (charEquipped == Constants.CharacterIds.CHARID_NONE && !m_cheat) {
						return;
				}

				if (charEquipped != Constants.CharacterIds.CHARID_WOODSTOCK) {
						// Coins count only when the reporting friend is the mission character.
						// Other friends' coins are ignored rather than resetting the total.
						if (charEquipped != Constants.CharacterIds.CHARID_NONE && m_rideAllCharacterList [indexOfCharEquippped].First == p_friend) {
								m_rideAllCharacterList [indexOfCharEquippped].Second += p_newCoins;
								m_progress = m_rideAllCharacterList [indexOfCharEquippped].Second;
						}
				} else {
						// Woodstock's coins are credited from the flag, not from p_friend.
						if (m_woodstockEquipped > 0) {
								m_rideAllCharacterList [7].Second += p_newCoins;
								m_progress = m_rideAllCharacterList [indexOfCharEquippped].Second;
						}
				}

				if (m_cheat || (m_rideAllCharacterList [indexOfCharEquippped].Second >= objectiveCount)) {
						m_missionCompleted = true;
						m_progress = objectiveCount;
						m_callback (m_missionIdx);
				}
		}

		/// <summary>
		/// Air time adds up across all events and characters; the total is clamped to the objective
		/// on completion.
		/// </summary>
		private void flierMissionEvent (Constants.CharacterIds p_friend, float p_airTimeInSeconds)
		{
				m_airTime += p_airTimeInSeconds;
				m_progress = m_airTime;
				float objectiveCount = m_mission.getObjectiveCount (m_missionDifficulty);
				if (m_airTime >= objectiveCount || m_cheat) {
						m_missionCompleted = true;
						m_progress = objectiveCount;
						m_callback (m_missionIdx);
				}
		}

		private void partyGetAScoreMissionEvent (Constants.CharacterIds p_friend, int p_totalScore)
		{
				// The reported score replaces the stored one rather than adding to it, so the
				// objective must be met by a single report.
				m_totalScore = p_totalScore;
				m_progress = 0;			//progress will be shown only on completion and hence resetting it to 0
				int objectiveCount = (int)m_mission.getObjectiveCount (m_missionDifficulty);
				if (m_totalScore >= objectiveCount || m_cheat) {
						m_missionCompleted = true;
						m_callback (m_missionIdx);
				}
		}

		private void partyWithMFAMissionEvent (Constants.CharacterIds p_friend, int p_params)
		{
				int objectiveCount = (int)m_mission.getObjectiveCount (m_missionDifficulty);

				// Each event naming CHARID_MFA counts once, and p_params is ignored. Events for
				// other characters only rerun the completion test, which passes then only if the
				// cheat flag is set or the count already met the objective.
				if (p_friend == Constants.CharacterIds.CHARID_MFA) {
						m_numberOfTimes++;
						m_progress = m_numberOfTimes;
				}
				if (m_numberOfTimes >= objectiveCount || m_cheat) {
						m_missionCompleted = true;
						m_callback (m_missionIdx);
				}
		}
}
