/*
 * Plays the post-match medal sequence, then moves on to the next screen. OnLoad fills up to nine
 * medal slots from the local player's result and sets up a progression overlay, and
 * WillTransitionIn hides their icons and XP. DidTransitionIn schedules three staggered tween
 * phases whose returned times chain into one total. AutoAdvance waits that long, then picks the
 * loot, messaging or results segue. Each phase touches only the slots LoadLobbyData left active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvavio.AudioMetaData;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.Audio;
using Cyvavio.DriveEngine;
using Cyvavio.UI;
using Cyvavio.DriveEngine.GameService;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;
using Cyvavio;

public partial class Medals_ViewController : ViewController {
	[SerializeField]
	private MedalView _MedalView1;
	[SerializeField]
	private MedalView _MedalView2;
	[SerializeField]
	private MedalView _MedalView3;
	[SerializeField]
	private MedalView _MedalView4;
	[SerializeField]
	private MedalView _MedalView5;
	[SerializeField]
	private MedalView _MedalView6;
	[SerializeField]
	private MedalView _MedalView7;
	[SerializeField]
	private MedalView _MedalView8;
	[SerializeField]
	private MedalView _MedalView9;
	[SerializeField]
	private ProgressionOverlayView _ProgressionView;
	
	private MedalView[] _MedalViews;
	
	private float _DstX;
	private float _DstY;
	private float _DeltaXP;
	
	protected override void OnLoad ()
	{
		base.OnLoad();
		_ProgressionView = (PrefabLoader.Instance.InstantiatePrefab( "ProgressionOverlayView" ). GetComponent<ProgressionOverlayView>());
		
		// The array order sets the order in which slots fill and animate; the array must exist
		// before LoadLobbyData, which walks it.
		_MedalViews = new MedalView[] {
			_MedalView1, _MedalView2, _MedalView3, _MedalView4, _MedalView5, _MedalView6, _MedalView7, _MedalView8, _MedalView9
		};
		
		LoadLobbyData();
		
		// The XP fly-out target is taken as fixed fractions of the screen size once, at load, and
		// is not recomputed later.
		_DstX = Screen.width * 0.159f;
		_DstY = Screen.height * 0.36f;
		
		_ProgressionView.gameObject.transform.SetParent( transform );
		_ProgressionView.Initialize();
		
		GetComponent<CanvasGroup>().interactable = false;
	}

	protected override void WillTransitionIn()
	{
		base.WillTransitionIn ();
		PrepareForAnimation();
		_ProgressionView.ShowVehicle();
	}

	protected override void DidTransitionIn()
	{
		base.DidTransitionIn ();
		
		float totalTime = 0f;
		
		// Timeline for three medals: icons fade in at 0, 0.25 and 0.5, and the phase returns 0.75;
		// the hold makes 2.75; pops at 2.75, 3.0 and 3.25 return 3.5; the extra second makes 4.5;
		// XP moves at 4.5, 4.75 and 5.0 return 5.75, the delay AutoAdvance waits.
		totalTime = AnimateIconsIn(totalTime);
		totalTime += 2f; // hold medal icon for 2 seconds
		
		totalTime = PopIcons(totalTime);
		totalTime += 1f; // give [pop] animation 1 second to play
		
		totalTime = AnimateXPOut(totalTime);
		
		StartCoroutine(AutoAdvance( totalTime ));
	}
	
	private IEnumerator AutoAdvance(float delay)
	{
		yield return new WaitForSeconds( delay );
		
		bool lootAvailable = false;

		bool isWinner = false;
		GameLobbyData lobby = ApplicationServices.GameService.CurrentLobbyData;
		// Result rank 0 counts as the winner, and loot is offered only to a winner.
		isWinner = (ScoreHelper.GetResultRank(lobby, lobby.LocalPlayer) == 0);
		
		bool isTournamentHost = (lobby.LobbyType == GameLobbyType.Tournament && lobby.IsLocalGame);
		
		// if this game is an IN GAME TOURNAMENT, and I'm the HOST...
		if(isTournamentHost)
		{
			// the host chose id X -- look in the saved profile for lootdrops from X
			List<GamePlayerData> CommanderPlayers = lobby.GetCommanderPlayers();
			
			if(CommanderPlayers.Count>0)
			{
				// Only the first commander player's id is used to look up the saved rewards.
				uint CommanderId = CommanderPlayers[0].GetCommander().CommanderId;	
				
				// The id is narrowed to ushort as the key; any drop other than coins makes loot
				// available, while coins alone do not.
				foreach(LootReceived drop in ApplicationServices.ProfileService.GetLocalProfile().CommanderRewardsDict[(ushort)CommanderId])
				{
					if (drop.eLootDropRewardType != ELootDropRewardType.Coins) {
						lootAvailable = true;
					}
				}
			}
		}
		else // regular games
		{
			// Outside a hosted tournament, any nonzero count of loose loot drops counts as loot.
			lootAvailable = lobby.LocalPlayer.Result.LooseLootDropsAwarded != 0;
		}
		
		DAS.Info("Medals", "LootAvailable: "+ (lootAvailable ? "YES" : "NO"));
		
		// Completes and kills every running tween before leaving, so unfinished fades and moves
		// jump to their end state.
		DOTween.KillAll(true);
		
		if (lootAvailable && isWinner)
		{
			PerformSegueWithIdentifier("LootDrop_Push");
		}
		else
		{
			bool isMessageSurfaceEnabled = Cyvavio.ApplicationServices.FeatureGate.IsFeatureEnabled( FeatureType.Messaging_Surface );
			// Because of the short-circuit, ShouldShowTipSurface runs, and so raises the persisted
			// tip counter, only when the feature is enabled and the loot segue was not taken.
			if(isMessageSurfaceEnabled && GameTipsJSONData.CurrentData.ShouldShowTipSurface())
			{
				PerformSegueWithIdentifier("Messaging_Push");
			}
			else 
			{
				PerformSegueWithIdentifier( "Results_Push" );
			}
		}
	}
	
	private void PrepareForAnimation()
	{
		for(int i=0; i<_MedalViews.Length; i++)
		{
			// Zero-duration fades set alpha to 0 at once, so active slots start hidden until
			// AnimateIconsIn.
			if(_MedalViews[i].gameObject.activeInHierarchy) {
				
				// hide the XP stuff at the beginning
				_MedalViews[i].XPImage.DOFade(0f, 0f);
				_MedalViews[i].XPText.DOFade(0f, 0f);
				
				// hide icon+name at first
				_MedalViews[i].IconImage.DOFade(0f, 0f);
				_MedalViews[i].CaptionText.DOFade(0f, 0f);
			}
		}
	}
	
	/// <summary>
	/// Fades each shown medal's icon and caption in, one slot after another, starting at startTime;
	/// returns the time after the last fade.
	/// </summary>
	private float AnimateIconsIn(float startTime)
	{
		float time = startTime;
		for(int i=0; i<_MedalViews.Length; i++)
		{
			if(_MedalViews[i].gameObject.activeInHierarchy) {
				_MedalViews[i].IconImage.DOFade(1f, 0.25f).SetDelay(time);
				_MedalViews[i].CaptionText.DOFade(1f, 0.25f).SetDelay(time);
				DOVirtual.DelayedCall(time, PlayAppearSound);
				time += 0.25f;
			}
		}
		return time;
	}
	
	/// <summary>
	/// Flips each shown icon and pops its XP in (scaled up, then back); returns the time after the
	/// last pop.
	/// </summary>
	private float PopIcons(float startTime)
	{
		float time = startTime;
		for(int i=0; i<_MedalViews.Length; i++)
		{
			if(_MedalViews[i].gameObject.activeInHierarchy) {
				MedalView view = _MedalViews[i];
				view.IconImage.transform.DORotate(new Vector3(0f, 360f, 0f), 0.25f, RotateMode.FastBeyond360).SetDelay(time);
				DOVirtual.DelayedCall(time, PlayFlipSound);
				view.XPImage.DOFade(1f, 0.1f).SetDelay(time);
				view.XPText.DOFade(1f, 0.1f).SetDelay(time);
				// The XP text scales to 1.5 over 0.1 s, then the completion callback scales it
				// back to 1 over another 0.1 s; view is declared per iteration, so each callback
				// targets its own slot.
				view.XPText.transform.DOScale(1.5f, 0.1f).SetDelay(time).OnComplete(() => view.XPText.transform.DOScale(1f, 0.1f));
				DOVirtual.DelayedCall(time, PlayXpPopSound);
				time += 0.25f;
			}
		}
		return time;
	}
	
	/// <summary>
	/// Sends each shown medal's XP to the target point (_DstX, _DstY), fading it out on the way,
	/// one slot after another; returns the time after the last move.
	/// </summary>
	private float AnimateXPOut(float startTime)
	{
		float time = startTime;
		Vector3 dst = new Vector3(_DstX, _DstY, 0f);
		for(int i=0; i<_MedalViews.Length; i++)
		{
			if(_MedalViews[i].gameObject.activeInHierarchy) {
				Transform xp = _MedalViews[i].XPText.transform;
				DOTween.To(() => xp.position, v => xp.position = v, dst, 0.5f).SetDelay(time);
				_MedalViews[i].XPImage.DOFade(0f, 0.5f).SetDelay(time);
				_MedalViews[i].XPText.DOFade(0f, 0.5f).SetDelay(time);
				DOVirtual.DelayedCall(time, PlaySwishSound);
				time += 0.25f;
			}
		}
		// Slots start 0.25 s apart but each move lasts 0.5 s, so 0.5 is added: one slot starting
		// at 4.5 returns 4.75 + 0.5 = 5.25, a quarter second after its move ends at 5.0.
		return time + 0.5f;
	}
	
	private void PlayAppearSound()
	{
		GameAudioClient.PostUIEvent( GameEvent.GenericEvent.Play__Sfx_Ui__Medals );
	}
	
	private void PlayXpPopSound()
	{
		GameAudioClient.PostUIEvent( GameEvent.GenericEvent.Play__Sfx_Ui__Selectprimary );
	}
	
	private void LoadLobbyData()
	{
		GameLobbyData lobby = ApplicationServices.GameService.CurrentLobbyData;
		
		List<MedalData> medals = lobby.LocalPlayer.Result.Medals;
		_DeltaXP = 0f;
		
		for(int i=0; i<_MedalViews.Length; i++)
		{
			// Slots past the medal count are hidden; with more than nine medals the extras get no
			// slot and add nothing to _DeltaXP.
			_MedalViews[i].gameObject.SetActive( ( i < medals.Count ) );
			
			if(i < medals.Count)
			{
				_MedalViews[i].IconImage.SetSpriteFromKey( "MedalImages/"+ medals[i].Type.Image );
				_MedalViews[i].CaptionText.text = Localization.Get( medals[i].Type.Name );
				// Shows reward times count, so a reward of 50 with count 2 reads "+100".
				_MedalViews[i].XPText.text = "+"+ (medals[i].Type.Reward * medals[i].Count);
				
				// Adds Reward times Count, as the XP text above shows it.
				_DeltaXP += (float)	(medals[i].Type.Reward * medals[i].Count);
			}
		}
		
		_ProgressionView.ApplyVehicle(lobby.LocalPlayer.Vehicle);
		_ProgressionView.ApplyProfile(Context.prevProfData );
	}

	private static void PlayFlipSound()
	{
		GameAudioClient.PostUIEvent( GameEvent.GenericEvent.Play__Sfx_Ui__Medalsflip );
	}

	private static void PlaySwishSound()
	{
		GameAudioClient.PostUIEvent( GameEvent.GenericEvent.Play__Sfx_Ui__Swish );
	}
}
