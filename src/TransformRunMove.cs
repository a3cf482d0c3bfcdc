/*
 * Moves its own transform along axis at moveSpeed units per second, in local space as Translate
 * does by default. With isPingpang the speed's sign flips every 乒乓时间_秒 seconds, and with
 * isDelayStop moveSpeed becomes zero after 延迟停止时间_秒 seconds. ReStart returns the object to its
 * local origin and reloads both countdowns.
 */
using UnityEngine;

public class TransformRunMove : MonoBehaviour
{
    public Transform TarTrans;

    public Vector3 axis = new Vector3(0, 0, 1);

    public float moveSpeed = 1f;
    public bool isDelayStop;
    public float 延迟停止时间_秒=1;
    float DelayStopTime;
    public bool isPingpang;
    public float 乒乓时间_秒=1;
    float PingpangTime;
    bool pingOrPang = true;
    float inPingPangSpeed;
    // Use this for initialization
    private void Start()
    {
        if (TarTrans == null)
        {
            TarTrans = transform;
        }

        DelayStopTime = 延迟停止时间_秒;
        PingpangTime = 乒乓时间_秒;
    }

    // Update is called once per frame
    private void Update()
    {
        if (isPingpang)
        {
            if (pingOrPang)
                inPingPangSpeed = moveSpeed;
            else
                inPingPangSpeed = -moveSpeed;
        }
        else
            inPingPangSpeed = moveSpeed;
        transform.Translate(axis * inPingPangSpeed * Time.deltaTime);

        if (isDelayStop)
        {
            DelayStopTime -= Time.deltaTime;
            if (DelayStopTime <= 0)
            {
                // Zeroing moveSpeed also ends ping-pong motion, since that only negates moveSpeed.
                moveSpeed = 0;
            }
        }

        if (isPingpang)
        {
            PingpangTime -= Time.deltaTime;
            if (PingpangTime <= 0)
            {
                // The countdown restarts at the full time and drops any overshoot: with 乒乓时间_秒 = 1
                // and 0.3 s frames, each flip comes after 4 frames, every 1.2 s.
                PingpangTime = 乒乓时间_秒;
                pingOrPang = !pingOrPang;
            }
        }
    }

    public void ReStart()
    {
        transform.localPosition = Vector3.zero;
        pingOrPang = true;
        Start();
    }
}
