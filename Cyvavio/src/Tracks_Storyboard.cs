/*
 * Two-node graph: TracksHome, the entry, pushes to TrackDetails with a fade, and TrackDetails pops
 * back with a reverse fade. Both keep the navigation bar and its back button visible.
 */
using Cyvavio.UI;
using System;

public class Tracks_Storyboard : Storyboard
{
	public Tracks_Storyboard() : base()
	{
	}
	protected override void LoadStoryboard()
	{
		var TracksHome = new StoryboardNode("TracksHome","TracksHome_VC_OD");

		TracksHome.NavigationBarHidden = false;
		TracksHome.NavigationBarBackButtonHidden = false;
		TracksHome.AddSegueDescription(new StoryboardSegueDescription("Push", "TrackDetails", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
		SetInitialNode(TracksHome);

		// "TrackDetail"
		var TrackDetails = new StoryboardNode("TrackDetails", "TrackDetail_VC_OD");
		TrackDetails.NavigationBarHidden = false;
		TrackDetails.NavigationBarBackButtonHidden = false;
		TrackDetails.AddSegueDescription(new StoryboardSegueDescription("Pop", "TracksHome",NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
		AddStoryboardNode(TrackDetails);
	}
}
