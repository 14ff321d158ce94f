/*
 * Runs on each pooled coin. The coin spins every physics step and becomes gold once per activation
 * while the coin upgrade is active. While the magnet is active and the player is within 3 units,
 * the coin pulls itself to the player. It is then credited by its tag to CoinBarController and
 * UIController, and deactivated. OnEnable resets the scale and pull state, and OnDisable reverts
 * the coin to bronze, so a reused coin starts fresh.
 */
using UnityEngine;

public class CoinRotation : MonoBehaviour
{
    public Transform playerPosition;
    float speed = 3;
    float step;
    private float r = 0f;
    /// <summary>
    /// Makes the gold swap happen only once per activation; OnEnable re-arms it.
    /// </summary>
    private bool _bCanChange = true;
    private void Start()
    {
        step = speed * Time.fixedDeltaTime;
    }
    private void FixedUpdate()
    {
        transform.Rotate(Vector3.up * 5);
    }
    private void OnDisable()
    {
        gameObject.tag = "BronzeCoin";
        gameObject.GetComponent<Renderer>().material = SpawnerScript.Spawner.coinBronze;
        
    }
    private void OnEnable()
    {
        // Each activation restores the flattened y scale of 0.1.
        transform.localScale = new Vector3(1, 0.1f, 1);
        r = 0f;
        _bCanChange = true;
    }
    private void Update()
    {
        if(RunningScript.COIN_UPGRADE_ACTIVE && _bCanChange)
        {
            _bCanChange = false;
            gameObject.tag = "GoldCoin";
            gameObject.GetComponent<Renderer>().material = SpawnerScript.Spawner.coinGolden;
        }
        if (RunningScript.MAGNET_ACTIVE)
        {
            if (Vector3.Distance(transform.position, playerPosition.position) < 3)
            {
                // step is computed from the fixed step but added once per frame; at a 0.02 s fixed
                // step it adds 0.06 per frame, so r passes 0.4 after 7 frames.
                r += step;
                transform.position = Vector3.Lerp(transform.position, playerPosition.position, r);

                if (r >= 0.4f)
                {
                    r = 0f;
                    transform.parent = null;
                    AudioControllerScript.Instance.PlayCoinSound();
                    // Any tag other than BronzeCoin or SilverCoin is credited as gold.
                    if (gameObject.tag == "BronzeCoin")
                    {
                        CoinBarController.Instance.AddCoinBronze(transform.position);
                        UIController.Instance.AddCoinBronze();
                    }
                    else if (gameObject.tag == "SilverCoin")
                    {
                        CoinBarController.Instance.AddCoinSilver(transform.position);
                        UIController.Instance.AddCoinSilver();
                    }
                    else
                    {
                        CoinBarController.Instance.AddCoinGold(transform.position);
                        UIController.Instance.AddCoinGold();
                    }
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
