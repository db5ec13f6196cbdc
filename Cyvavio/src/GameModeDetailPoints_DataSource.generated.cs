/*
 * Supplies a list view with the score options of one game type, looked up by ID in Initialize;
 * until then it has no items.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI;

public class GameModeDetailPoints_DataSource : DataSource {

    private int[] _ScoreOptions = new int[0];

    public void Initialize(uint gameId) {
        _ScoreOptions = GameType.GetGameType(gameId).ScoreOptions;
    }

    public override object GetItemAtIndex(int i) {
        return _ScoreOptions[i];
    }

    public override int GetNumberOfItems() {
        return _ScoreOptions.Length;
    }
}
