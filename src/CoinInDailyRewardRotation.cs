/*
 * Spins the object 8 degrees per rendered frame about its local up axis.
 */
using UnityEngine;

public class CoinInDailyRewardRotation : MonoBehaviour
{
    private void Update()
    {
        transform.Rotate(Vector3.up * 8);
    }
}
