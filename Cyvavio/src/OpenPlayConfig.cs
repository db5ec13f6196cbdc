/*
 * Open-play lobby rules read live match state: team play depends on slot count, and the versus
 * panel appears only while teams are enabled.
 */
using Cyvavio.RequestService;
using Cyvavio.MatchService;
using Cyvavio.Models;
using static Cyvavio.ApplicationServices;

public class OpenPlayConfig : GameConfig {

	public OpenPlayConfig() { }

	public override bool CanEnableTeams {
		// Teams need at least three slots.
		get { return Match.Slots.Count > 2; }
	}

	public override bool ShouldShowVersusPanel {
		get { return Match.IsTeamsEnabled; }
	}
}
