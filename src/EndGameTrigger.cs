/*
 * Tells the GameManager the game is won, then disables the trigger.
 */
using UnityEngine;

public class EndGameTrigger : Trigger
{
    public override void TriggerAction()
    {
        StartEndGame();
        base.TriggerAction();
    }

    private void StartEndGame()
    {
        GameManager.Instance.Victory();
    }
}
