using UnityEngine;

namespace Assets.Scripts.SWAT
{
    /// <summary>
    /// 关卡配置数据
    /// </summary>
    [System.Serializable]
    public class SWAT_LevelData : MonoBehaviour
    {
        /// <summary>
        /// One entry per level, edited in the Unity inspector because both the component and the
        /// struct are serializable.
        /// </summary>
        public SWAT_LevelData.LevelMission[] Missions;

        /// <summary>
        /// 关卡数据结构
        /// </summary>
        [System.Serializable]
        public struct LevelMission
        {

            /// <summary>
            /// 限制时间
            /// </summary>
            public int LimitTime;

            /// <summary>
            /// 击杀敌人
            /// </summary>
            public int KillEnemy;

            /// <summary>
            /// 摧毁目标
            /// </summary>
            public int ShootCar;

            /// <summary>
            /// 达到情报
            /// </summary>
            public int GetScore;

            /// <summary>
            /// 玩家抵达坐标
            /// </summary>
            public int PlayerPos;

        }

    }
}
