/*
 * A damageable object that, when its hp runs out, can blast everything in range with force and
 * damage, schedules its own removal and reports its score to GameManager.
 */
using UnityEngine;

namespace Assets.Scripts.SWAT
{
    public class SWAT_DestructibleObject : SWAT_Status
    {
        public bool CanExplosion;
        public float ExplosionRange=2f;
        public int ExplosionDamege=500;
        public float Power = 10f;

        public override void ApplyDamage(int damage)
        {
            // Once hp is at or below zero, further damage is ignored, so ApplyDamage calls Dead
            // only once, even when this object's own collider is caught in its explosion.
            if (hp <= 0)
            {
                return;
            }

            hp -= damage;

            if (hp <= 0)
            {
                Dead();
            }
        }
        public override void Dead()
        {
            base.Dead();
			if (CanExplosion)
			{
				Explosion();
			}
            Destroy(this.gameObject, DestroyTime);
			GameManager.instance.DestroyDestructibleObject(score);
        }
        public void Explosion()
        {
            Collider[] objects = Physics.OverlapSphere(transform.position, ExplosionRange);
            Rigidbody tempRigidbody;
            SWAT_Status statusTemp;
            for (int i = 0; i < objects.Length; i++)
            {
                if (tempRigidbody =objects[i].GetComponent<Rigidbody>())
                {
                    tempRigidbody.AddExplosionForce(Power,transform.position,ExplosionRange,10);
                }
                // Any other SWAT_Status in range, such as another destructible, takes
                // ExplosionDamege and may explode in turn.
                if (statusTemp = objects[i].GetComponent<SWAT_Status>())
                {
                    statusTemp.ApplyDamage(ExplosionDamege);
                }
            }
        }
    }
}
