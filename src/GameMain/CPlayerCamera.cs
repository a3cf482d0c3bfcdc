/*
 * Follow-camera rig: this object carries the game camera as a child and, every LateUpdate, places
 * itself at a fixed rotated offset from a bound target. Awake sets up the camera once, reusing the
 * scene's main camera or instantiating one, and creates a separate AudioListener object.
 * BindTargetLookat must run after Awake, because it reparents that listener onto the target and
 * fixes the rig's rotation from Rotate. LookAt then keeps the position in step until DiscardTarget
 * clears the target.
 */
using UnityEngine;
using WeltaVel;

namespace GameMain
{
    public class CPlayerCamera : MonoBehaviour 
    {
        float FieldOfView = 30;//摄像机的视角
        public Transform LookAtTarget = null;   //摄像机需要看的实体
        public Vector2 Rotate = new Vector2 (30, -30);	//摄像机相对人物的角度
        public Vector3 DisV3 = new Vector3(0, 0, -48);	//摄像机到人物的距离向量
        public Vector3 OffsetPostion = new Vector3(0, 0, 0);	//摄像机观察时需要偏移的点
        private Camera Cam;	//摄像机
        private AudioListener Erduo;    //摄像机相机声音获取点

        /// <summary>
        /// 创建摄像机
        /// 绑定跟踪实体
        /// </summary>
        private void Awake ()
        {
            if (Cam == null)
            {
                if (Camera.main != null)
                {
                    Cam = Camera.main; 
                    // Removes the reused camera's listener so the Erduo listener created below is
                    // the one that picks up sound.
                    Destroy(Cam.GetComponent<AudioListener>());
                }
                else
                {
                    GameObject Go = GameObject.Instantiate(MonoSingleton<LoadManager>.Instance.Load<GameObject>(Utility.Asset.GetCtrlAsset("MainCamera")));
                    // Tagging lets later Camera.main lookups find this instantiated camera.
                    Go.tag = "MainCamera";
                    Cam = Go.GetComponent<Camera>();
                }
                Cam.fieldOfView = this.FieldOfView; //设置视角
                Cam.enabled = true;             //开启摄像机功能
                Cam.transform.SetParent(transform, 0);//父物体为自身
                GameObject tempErduo = new GameObject("Erduo");
                Erduo = tempErduo.AddComponent<AudioListener>();
                    
            }
        }

        //主要是方便绑定时能看到效果
        private void LateUpdate()
        {
            LookAt();        
        }

        /// <summary>
        /// 绑定摄像机跟踪的实体
        /// 并设置位置到实体
        /// </summary>
        /// <param name="_target">摄像机跟踪的实体</param>
        public void BindTargetLookat(Transform _target)
        {
            LookAtTarget = _target;
            Erduo.transform.SetParent(LookAtTarget.transform, 0);
            this.transform.localRotation = Quaternion.Euler(this.Rotate.x, this.Rotate.y, 0);
        }

        /// <summary>
        /// 解除摄像机跟踪的实体
        /// </summary>
        public void DiscardTarget()
        {
            LookAtTarget = null;
        }

        /// <summary>
        /// 获取摄像机的camera
        /// </summary>
        /// <returns></returns>
        public Camera GetCamera()
        {
            if (Cam == null)
            {
                // Only logs; null is still returned to the caller.
                Log.Error("获取主角摄像机失败 !!!");
            }
            return Cam;
        }

        /// <summary>
        /// 追踪实体的位置
        /// </summary>
        private void LookAt()
        {
            if (LookAtTarget != null)
            {
                // Rotates DisV3 by the rig's rotation and adds it to the target point: with Rotate
                // (30, -30) and DisV3 (0, 0, -48), the rig sits 48 units back along its downward
                // view direction, above and behind the target plus OffsetPostion.
                this.transform.position = transform.rotation * DisV3 + (LookAtTarget.transform.position + OffsetPostion);
            }
        }
    }
}
