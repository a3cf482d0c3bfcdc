/*
 * Builds a damage record from an attacker, a damage type and an attack bonus, then applies it to a
 * target. Type 1 subtracts attack plus bonus minus defence, at least 1, from HP and reports the
 * amount through event 1. A target left at or below zero HP is clamped to zero and killed.
 */
using UnityEngine;

namespace WeltaVel
{
	public class DamageItem
	{
		public StateBehaviour AtkSB; //攻击者
		public int DmgType;     //伤害类型
		public int AtkVal;      //攻击力修正

		//对tar进行打击
		public void Hit(StateBehaviour _tarSB, Vector3 _hitPostion)
		{
			if (_tarSB == null || AtkSB == null) return;

			HitDamage(_tarSB);

			if (_tarSB.CCS.HPNow <= 0)
			{
				_tarSB.CCS.HPNow = 0;
				_tarSB.Do_Kill(true, _hitPostion);
			}
		}

		//伤害计算
		private void HitDamage(StateBehaviour _tarSB)
		{
			switch (DmgType)
			{
				case 1:
				{
					int damage = AtkSB.CCS.Atk + AtkVal;    //直接输出伤害
					// Example: Atk 10, AtkVal 5 and Def 20 give max(1, 15 - 20) = 1, so every
					// type-1 hit costs at least one HP.
					int finaldamage = Mathf.Max(1, damage - _tarSB.CCS.Def);
					_tarSB.CCS.HPNow -= finaldamage;
					
					//发送消息去添加显示掉血数字
					Singleton<EventManager>.Instance.SendEvent(1, new object[]{_tarSB.CCS.ObjIndex,DmgType, finaldamage});
				}
					break;
				default:
					break;
			}
		}
	}

	public class DamageManager : Singleton<DamageManager>
	{
		public DamageItem DamagaCreate(StateBehaviour _atkSB, int _dmgType, int _atkVal)
		{
			return new DamageItem() {AtkSB = _atkSB, DmgType = _dmgType, AtkVal = _atkVal};
		}
	}

}
