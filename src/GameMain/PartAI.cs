/*
 * Drives a monster each frame through a numbered state machine: 1 stands idle, 2 walks to a point
 * (patrol or home), 3 chases a target and 4 attacks. Start records the spawn point and enters
 * state 1, and Update runs the current state unless the owner is dead. Target search and
 * AI_ReadySkill share TargetSB and pick the next state, and each AIDo_ method sets AIState before
 * issuing its move or skill. Init must run before Start, since Start reads SB and Table.
 */
namespace GameMain
{
    using WeltaVel;
    using static DTMonster;
    using static DTSkill;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// AI
    /// </summary>
    public class PartAI : MonoBehaviour
    {
        private StateBehaviour SB;
        private DTMonster.Info Table;

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(StateBehaviour _sb)
        {
            SB = _sb;
            this.transform.SetParent(SB.transform, 0);
            this.gameObject.SetLayer(SB.gameObject.layer);

            // Table is the owner's monster row keyed by its ObjID; the ranges, stand times and
            // skill list below all come from it.
            Table = Singleton<DTMonster>.Instance.debugGet(_sb.CCS.ObjID);
        }

        /// <summary>
        /// Maps a skill ID to the wall-clock time at which it is usable again; a missing key means
        /// the skill is ready.
        /// </summary>
        private Dictionary<int, DateTime> SkillCD = new Dictionary<int, DateTime>();
        /// <summary>
        /// Spawn point: the patrol centre, the return-home target and the origin of the track-range
        /// check.
        /// </summary>
        private Vector3 CreatePostion;
        private void Start()
        {
            CreatePostion = SB.Position;
            PatrolDir = UnityEngine.Random.Range(0, 360);
            AIDo_Stand();
        }

        private void Update()
        {
            if (SB.IsDie())
                return;

            AIRunState();
        }

        private int AIState;
        private void AIRunState()
        {
            switch (AIState)
            {
                case 1:
                    // AI_FindTarget may itself switch state through AI_ReadySkill; the idle
                    // countdown runs only when nothing is found and PatrolRange is above 0, so a
                    // PatrolRange of 0 keeps the monster standing.
                    if(!AI_FindTarget() && Table.PatrolRange > 0)
                    {
                        StandTime -= Time.deltaTime;
                        if (StandTime <= 0)
                        {
                            AIDo_Patrol();
                        }
                    }
                    break;
                case 2:
                    // Keeps scanning while walking; once the move ends with no target seen, it
                    // goes idle with a fresh stand time.
                    if (!AI_FindTarget() && SB.IsStand())
                    {
                        AIDo_Stand();
                    }
                    break;
                case 3:
                    // While chasing, the skill choice is redone every frame with the current
                    // distance, so it attacks, keeps tracking the target's new position, or heads
                    // home.
                    if (TargetSB != null && !TargetSB.IsDie())
                    {
                        var _dis = Vector3.Distance(SB.Position, TargetSB.Position);
                        AI_ReadySkill(_dis);
                    }
                    else
                    {
                        AIDo_BackPostion();
                    }
                    break;
                case 4:
                    // Waits until the owner stands again after the skill before choosing the next
                    // skill or move.
                    if (SB.IsStand())
                    {
                        if (TargetSB != null && !TargetSB.IsDie())
                        {
                            var _dis = Vector3.Distance(SB.Position, TargetSB.Position);
                            AI_ReadySkill(_dis);
                        }
                        else
                        {
                            AIDo_BackPostion();
                        }
                    }
                    break;
            }
        }

        private float StandTime;
        private void AIDo_Stand()
        {
            AIState = 1;
            StandTime = UnityEngine.Random.Range(Table.StandTimeRange.x, Table.StandTimeRange.y);
        }

        private float PatrolDir = 0;
        private void AIDo_Patrol()
        {
            AIState = 2;            

            SB.Do_MoveToPostion(RandomMapPostion(), true);
        }

        private void AIDo_BackPostion()
        {
            AIState = 2;

            SB.Do_MoveToPostion(CreatePostion, true);
        }

        private void AIDo_Track(Vector3 _position)
        {
            AIState = 3;
            SB.Do_MoveToPostion(_position, false);
        }

        private void AIDo_Atk(DTSkill.Info _tab)
        {
            AIState = 4;

            SB.SetFacetoPostion(TargetSB.Position);
            SB.Do_Skill(_tab.ID, SB.Position, SB.Rotation.eulerAngles.y, new List<StateBehaviour> { TargetSB }, new List<Vector3> { TargetSB.Position }, SB.Rotation.eulerAngles.y);
            // A cast at time T with CD 3 blocks this skill until T + 3 seconds.
            SkillCD[_tab.ID] = DateTime.Now.AddSeconds(_tab.CD);
        }

        private WeltaVel.StateBehaviour TargetSB;
        private bool AI_FindTarget()
        {
            // A FieldRange of 0 or less disables searching, so such a monster only reacts through
            // states already entered.
            if (Table.FieldRange > 0)
            {
                float _dis;
                var _sb = GameMain.CtrlPlayer.Instance.CPTarget.GetTargetClosest(SB.Position, SB.CCS.Camp, Table.FieldRange, out _dis);
                if (_sb != null)
                {
                    
                    TargetSB = _sb;

                    // Returns true whenever a target exists, even if AI_ReadySkill issues no new
                    // command.
                    AI_ReadySkill(_dis);

                    return true;
                }
            }
            return false;
        }

        private void AI_ReadySkill(float _dis)
        {
            if (TargetSB != null && Table.SkillList != null)
            {
                var _minDis = float.MaxValue;
                for (int i = 0; i < Table.SkillList.Count; i++)
                {
                    var _tab = Singleton<DTSkill>.Instance.debugGet(Table.SkillList[i]);
                    if (_tab == null)
                    {
                        WeltaVel.Log.Error(Table.SkillList[i] + "没有技能数据");
                        // A missing skill row aborts the whole decision for this frame, so later
                        // skills are not tried.
                        return;
                    }

                    if (_tab.TargetRange < _minDis)
                        _minDis = _tab.TargetRange;

                    // Skills are tried in list order; the first that is off cooldown, passes the
                    // HP-loss gate and reaches the target is cast.
                    if (!AI_SkillIsCD(_tab.ID) && AI_SkillIsLostHP(_tab.lostHP) && _dis <= _tab.TargetRange)
                    {
                        AIDo_Atk(_tab);

                        return;
                    }
                }

                // The track check measures the target from the spawn point, not from the monster.
                // Example: skill ranges 2 and 5, target 4 away, range-5 skill cooling down: the
                // minimum is 2 and 4 > 2, so it tracks; at 1.5 away it issues nothing and keeps
                // its state.
                if (Vector3.Distance(CreatePostion, TargetSB.Position) <= Table.TrackRange)
                {
                    if (_dis > _minDis)
                    {
                        AIDo_Track(TargetSB.Position);
                        return;
                    }
                }
                else
                {
                    AIDo_BackPostion();
                }
            }
        }

        private bool AI_SkillIsCD(int _skillID)
        {
            DateTime _time;
            if (SkillCD.TryGetValue(_skillID, out _time))
            {
                if (DateTime.Now < _time)
                {
                    return true;
                }
            }
            return false;
        }

        private bool AI_SkillIsLostHP(float _lhp)
        {
            // Compares the fraction of HP lost with the gate: HPNow 30 of HPMax 100 gives 0.7,
            // passing a 0.5 gate.
            return 1-SB.CCS.HPNow/ SB.CCS.HPMax >= _lhp;
        }

        private Vector3 RandomMapPostion()
        {
            // Turns 90 to 269 degrees from the last patrol heading, e.g. 300 + 120 = 420 wraps to
            // 60.
            var _dir = PatrolDir + UnityEngine.Random.Range(90, 270);
            if (_dir > 360)
            {
                _dir -= 360;
            }
            PatrolDir = _dir;

            // Distance is measured from the spawn point, so patrols stay around home.
            var _dis = UnityEngine.Random.Range(0.5f, Table.PatrolRange);
            var _postion = CreatePostion + Quaternion.Euler(0, _dir, 0) * Vector3.forward * _dis;
            // TryGetMapPostion may adjust the point in place; on failure a new random point is
            // drawn.
            if (Singleton<EntityManager>.Instance.TryGetMapPostion(ref _postion, false))
            {
                return _postion;
            }

            return RandomMapPostion();
        }
    }
}
