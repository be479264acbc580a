/*
 * Holds hit points (100 at first), a score and a destroy delay; ApplyDamage and Dead are empty
 * virtual methods here.
 */
using UnityEngine;

namespace Assets.Scripts.SWAT
{
    public class SWAT_Status : MonoBehaviour
    {
        public int hp = 100;
        public int score;
        public float DestroyTime;

        public virtual void ApplyDamage(int damage)
        {
        }

        public virtual void Dead()
        {
        }
    }
}
