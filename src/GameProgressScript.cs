/*
 * Holds story progress as public flags and has no behaviour of its own. The beam, singularity and
 * EH paths each track starting, reaching the cliff, finishing the puzzle, facing the boss and
 * getting the reward. The last path has the same steps up to the boss, followed by
 * playerFinishedGame.
 */
using UnityEngine;

public class GameProgressScript : MonoBehaviour
{
    public bool startedTutorial;
    public bool activatedRuin1;
    public bool ashesIsFree;
    public bool ashesGoAway;
    public bool gotToCenterArea;
    public bool playerStartedPathToBeam;
    public bool playerGotToCliffOnBeamPath;
    public bool playerFinishedPuzzleOnBeamPath;
    public bool playerFacingBossOnBeamPath;
    public bool playerGotBeam;
    public bool playerStartedPathToSingularity;
    public bool playerGotToCliffOnSingularityPath;
    public bool playerFinishedPuzzleOnSingularityPath;
    public bool playerFacingBossOnSingularityPath;
    public bool playerGotSingularity;
    public bool playerStartedPathToEH;
    public bool playerGotToCliffOnEHPath;
    public bool playerFinishedPuzzleOnEHPath;
    public bool playerFacingBossOnEHPath;
    public bool playerGotEH;
    public bool playerStartedLastPath;
    public bool playerGotToCliffOnLastPath;
    public bool playerFinishedPuzzleOnLastPath;
    public bool playerFacingBossOnLastPath;
    public bool playerFinishedGame;
}
