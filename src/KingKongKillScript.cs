/*
 * Plays the roar each time this is enabled; KillEmAll tells the linked RunningScript that the
 * player died from this attack.
 */
using UnityEngine;

public class KingKongKillScript : MonoBehaviour
{
    public RunningScript runningScript;
    public void KillEmAll()
    {
        runningScript.PlayerDieAfterKingKongAttack();
    }
    private void OnEnable()
    {
        AudioControllerScript.Instance.PlayRoar();
    }
}
