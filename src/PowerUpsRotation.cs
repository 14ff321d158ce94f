/*
 * Spins the object about the world up axis by 5 degrees per frame while canRotate is set, so the
 * speed depends on frame rate. When rotation stops, it restores the starting local rotation once.
 * TurnOff hides the object after more than 1.5 seconds of accumulated frame time, and calling it
 * again restarts that count.
 */
using UnityEngine;

public class PowerUpsRotation : MonoBehaviour
{
    public bool canRotate;

    bool _bResetRotation;

    Quaternion _qStarterRotation;

    float _fCouter;

    bool _bTurnOff;

    private void Start()
    {
        _qStarterRotation = transform.localRotation;
    }

    void Update()
    {
        if (_bTurnOff)
        {
            _fCouter += Time.deltaTime;

            if (_fCouter > 1.5f)
            {
                _bTurnOff = false;
                gameObject.SetActive(false);
            }
        }


        if (canRotate)
        {
            transform.Rotate(Vector3.up * 5.0f, Space.World);
            _bResetRotation = true;
        }

        else if(_bResetRotation)
        {
            transform.localRotation = _qStarterRotation;
            _bResetRotation = false;
        }
    }

    public void TurnOff()
    {
        _bTurnOff = true;
        _fCouter = 0;
    }
}
