/*
 * Spins its own transform about axis at rotateSpeed degrees per second; with isDelayStop set,
 * Start schedules StopMe to zero the speed after 延迟停止时间_秒 seconds.
 */
using UnityEngine;

public class TransformRunRotate : MonoBehaviour
{
    public Transform TarTrans;
    public bool isDelayStop;
    public Vector3 axis = new Vector3(0, 1, 0);

    public float rotateSpeed = 100f;
    public float 延迟停止时间_秒 = 1.5f;//幾秒後停止动作

    private void Start()
    {
        if (TarTrans == null)
        {
            TarTrans = transform;
        }

        if (isDelayStop)
        {
            SetDelayTime(延迟停止时间_秒);
        }

    }

    public void SetDelayTime(float delayTime)
    {
        if (delayTime > 0)
        {
            // Invoke finds StopMe by its name, so renaming the method stops the delayed halt; a
            // delay of zero or less schedules nothing.
            Invoke("StopMe", delayTime);
        }
    }

    void StopMe()
    {
        rotateSpeed = 0;
    }

    private void Update()
    {
        transform.Rotate(axis * Time.deltaTime * rotateSpeed);
    }
}
