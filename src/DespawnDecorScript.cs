/*
 * Once hide is set, this decor is deactivated on the first frame that positionForDespawn is
 * farther than distanceForDespawn from the player; hide is then cleared, so this happens only
 * once.
 */
using UnityEngine;

public class DespawnDecorScript : MonoBehaviour
{ 
    public Transform playerPosition;
    public Transform positionForDespawn;
    public bool hide;
    public float distanceForDespawn;
    private void Update()
    {
        if(hide)
        {
            if (Vector3.Distance(positionForDespawn.position, playerPosition.position) > distanceForDespawn)
            {
                hide = false;
                gameObject.SetActive(false);
            }
        }
    }
}
