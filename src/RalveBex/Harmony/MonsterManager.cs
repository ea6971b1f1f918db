/*
 * Runs monster spawning, scoring and the shared harmony value through one lazily created instance.
 * Update drives several timers: a spawn timer that creates a monster of a random spawnable type
 * and lengthens its own period, a cooldown that spaces out hand-outs from GetSpawnedMonster,
 * per-type delays that move queued types onto the spawnable list, and a score timer that lets
 * GetScore add to the total once per second. Created monsters wait, oldest first, until
 * GetSpawnedMonster hands them out. Reset restores clocks, score and harmony but keeps the lists
 * and templates.
 */
using System;
using System.Collections.Generic;
using RalveBex.Framework;
using RalveBex.Framework.UI;

namespace RalveBex.Harmony
{
    public class MonsterManager : GameObj
    {
        /// <summary>
        /// Type IDs used both as template keys and as monsterName values.
        /// </summary>
        public const string MH_MS_FISHOSAURUS = "fishosaurus";
        public const string MH_MS_VAMPIRE = "vampire";
        public const string MH_MS_SUCCUBUS = "succubus";
        public const string MH_MS_SHOBLIN = "shoblin";
        public const string MH_MS_WEREBEAVER = "werebeaver";
        public const string MH_MS_COWBOY = "cowboy";

        public const int MH_MS_BASESCORE = 1;
        /// <summary>
        /// Seconds between score additions in GetScore.
        /// </summary>
        public const float MH_MS_SCOREDELAY = 1.0f;
        /// <summary>
        /// Seconds of cooldown after each monster handed out by GetSpawnedMonster.
        /// </summary>
        public const float MH_MS_MULTISPAWN_DELAY = 2.5f;
        /// <summary>
        /// The spawn period starts at the base value and grows by the offset on each spawn tick
        /// until it reaches the cap. So it goes 15, 22.5, 30 and so on, reaching 120 after 14
        /// ticks.
        /// </summary>
        public const float MH_MS_SPAWN_CAP = 120.0f;
        public const float MH_MS_SPAWN_BASE = 15.0f;
        public const float MH_MS_SPAWN_OFFSET = 7.5f;

        /// <summary>
        /// Type IDs that SpawnMonster draws from; each one is a template key, and none appears
        /// twice.
        /// </summary>
        private List<string> spawnableMonsters;
        /// <summary>
        /// Types already handed out, read by IsMonsterInHotel; nothing here removes entries.
        /// </summary>
        private List<string> allSpawnedMonsters;
        /// <summary>
        /// Monsters created but not yet handed out, oldest first.
        /// </summary>
        private List<Monster> spawnedMonsters;
        /// <summary>
        /// Type IDs waiting to become spawnable, mapped to the seconds left.
        /// </summary>
        private Dictionary<string, float> queuedSpawnables;
        private Dictionary<string, DmMonster> monsterTemplates;
        private float spawnDelay;
        private float spawnClock;
        private float scoreClock;
        private float multispawnClock;
        private int currScore;
        private float harmony;

        /// <summary>
        /// Creates the instance on first use. After CleanUp, the next call builds a fresh one with
        /// empty lists, default clocks and rebuilt templates.
        /// </summary>
        public static MonsterManager GetInstance()
        {
            if (singleton == null)
            {
                singleton = new MonsterManager();
            }

            return singleton;
        }

        public static void CleanUp()
        {
            if (singleton != null)
            {
                singleton = null;
            }
        }

        /// <summary>
        /// Does nothing when no instance exists. Otherwise it keeps the spawnable, queued and
        /// waiting monsters and restores the clocks, score and harmony.
        /// </summary>
        public static void Reset()
        {
            if (singleton != null)
            {
                singleton.DefaultClocks();
            }
        }

        private MonsterManager()
        {
            spawnableMonsters = new List<string>();
            allSpawnedMonsters = new List<string>();
            spawnedMonsters = new List<Monster>();
            monsterTemplates = new Dictionary<string, DmMonster>();
            queuedSpawnables = new Dictionary<string, float>();
            DefaultClocks();
            PopulateMonsterTemplates();
        }

        public void Update(float dt)
        {
            spawnClock += dt;
            if(spawnClock >= spawnDelay)
            {
                Console.WriteLine("Timer: " + scoreClock);
                // Subtracting the delay instead of zeroing the clock keeps the overshoot, so tick
                // times do not drift with frame length.
                spawnClock -= spawnDelay;
                // The delay grows before this tick's spawn: the first tick at 15 s sets it to
                // 22.5, so the next spawn comes 22.5 s later. It grows even when no type is
                // spawnable and nothing spawns.
                if (spawnDelay < MH_MS_SPAWN_CAP)
                {
                    spawnDelay += MH_MS_SPAWN_OFFSET;
                    if (spawnDelay >= MH_MS_SPAWN_CAP)
                    {
                        spawnDelay = MH_MS_SPAWN_CAP;
                    }
                }

                Console.WriteLine("Delay: " + spawnDelay);
                SpawnMonster();
            }

            if (multispawnClock > 0.0f)
            {
                multispawnClock -= dt;
                // Clamped to exactly 0 because GetSpawnedMonster hands out a monster only when the
                // cooldown equals 0.0f.
                if (multispawnClock < 0.0f)
                {
                    multispawnClock = 0.0f;
                }
            }
            // Iterates over a copy of the keys because the loop writes and removes entries, which
            // would break an enumerator over the live key collection.
            foreach(string key in new List<string>(queuedSpawnables.Keys))
            {
                queuedSpawnables[key] = queuedSpawnables[key] - dt;
                if (queuedSpawnables[key] < 0.0f)
                {
                    // The type moves once its time drops below zero; AddSpawnableMonster still
                    // rejects it if it is already spawnable.
                    AddSpawnableMonster(key);
                    queuedSpawnables.Remove(key);
                }
            }

			// The score timer runs down to 0 and stays there until GetScore restarts it.
			if (scoreClock > 0.0f) { scoreClock -= dt; }
			if (scoreClock < 0.0f) { scoreClock = 0.0f; }
        }

        public void SetSpawnDelay(float newDelaySecs)
        {
            // Only periods above 1 second are accepted, and the spawn timer restarts from 0. Later
            // ticks still lengthen a period below the cap by the offset, while a period at or
            // above the cap stays as set.
            if (newDelaySecs > 1.0f)
            {
                spawnDelay = newDelaySecs;
                spawnClock = 0.0f;
            }
            else
            {
                Console.WriteLine("ERROR: Spawn delay must be greater than 1.");
            }
        }

		public float GetHarmony() { return harmony; }

		/// <summary>
		/// True when the next GetScore call will add points.
		/// </summary>
		public bool CanUpdateScore()
		{
			if (scoreClock <= 0.0f) { return true; }
			return false;
		}

        /// <summary>
        /// Adds the sum of every UI monster's GenerateScore to the running total once per score
        /// delay, and returns the total unchanged between additions. A negative sum counts as 0, so
        /// this method never lowers the total.
        /// </summary>
        public int GetScore(List<UiMonster> allMonsters)
        {
			if (scoreClock <= 0.0f)
			{
				// Update clamps the timer at 0, so this restarts it at 1 second.
				scoreClock += MH_MS_SCOREDELAY;

				int score = 0;
				foreach (UiMonster m in allMonsters)
				{
					score += m.GenerateScore();
				}

				if (score < 0) { score = 0; }

				currScore += score;

				return currScore;
			}
			else { return currScore; }
        }

        /// <summary>
        /// Harmony starts at 1.0 and is clamped at 0 from below; there is no upper clamp here.
        /// </summary>
        public void ReduceHarmony(float amount)
        {
			harmony -= amount;
			if (harmony < 0.0f) { harmony = 0.0f; }
        }

        /// <summary>
        /// Does nothing when no type is spawnable. Otherwise it picks a type uniformly and queues a
        /// new Monster built from that type's template.
        /// </summary>
        public void SpawnMonster()
        {
			if (spawnableMonsters.Count > 0)
			{
				int index = Common.Random.Next(spawnableMonsters.Count);
				Monster newM = new Monster(monsterTemplates[spawnableMonsters[index]]);

				spawnedMonsters.Add(newM);
			}
        }

        public Monster GetSpawnedMonster()
        {
            // Hands out at most one monster per 2.5 s cooldown and returns null during the
            // cooldown even when monsters are waiting.
            if (multispawnClock == 0.0f)
            {

                // Records only the first waiting monster's type, because the break ends the loop
                // after one element. Recording is skipped once as many types are recorded as are
                // spawnable.
                if (spawnableMonsters.Count > allSpawnedMonsters.Count)
                {
                    foreach (Monster m in spawnedMonsters)
                    {
                        if (!allSpawnedMonsters.Contains(m.GetMonsterType()))
                        {
                            allSpawnedMonsters.Add(m.GetMonsterType());
                        }
                        break; // only the first, handed out below, is in the hotel
                    }
                }

                // Removing from the front hands monsters out in spawn order. The cooldown starts
                // only when a monster is actually returned.
                if (spawnedMonsters.Count > 0)
                {
                    Monster first = spawnedMonsters[0];
                    spawnedMonsters.Remove(first);
                    multispawnClock = MH_MS_MULTISPAWN_DELAY;
                    return first;
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// True once a monster of this type has been handed out, matched by exact string.
        /// </summary>
        public bool IsMonsterInHotel(string monster)
        {
            foreach (string t in allSpawnedMonsters)
            {
                if (t == monster)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rejects IDs with no template (error) and IDs already spawnable (warning); otherwise the
        /// type becomes spawnable at once.
        /// </summary>
        public void AddSpawnableMonster(string monsterID)
        {
            if (!monsterTemplates.ContainsKey(monsterID))
            {
                Console.WriteLine("ERROR: Attempted to add spawnable monster of ID '" + monsterID + "' but that is not valid.");
            }
            else if (spawnableMonsters.Contains(monsterID))
            {
                Console.WriteLine("WARNING: Attempted to add spawnable monster of ID '" + monsterID + "' that was already on list.");
            }
            else
            {
                spawnableMonsters.Add(monsterID);
            }
        }

        /// <summary>
        /// Same checks, but Update adds the type after delaySecs. The queue itself is not checked,
        /// and Dictionary.Add throws ArgumentException for an ID already queued.
        /// </summary>
        public void AddSpawnableMonster(string monsterID, float delaySecs)
        {
            if (!monsterTemplates.ContainsKey(monsterID))
            {
                Console.WriteLine("ERROR: Attempted to add spawnable monster of ID '" + monsterID + "' but that is not valid.");
            }
            else if (spawnableMonsters.Contains(monsterID))
            {
                Console.WriteLine("WARNING: Attempted to add spawnable monster of ID '" + monsterID + "' that was already on list.");
            }
            else
            {
                queuedSpawnables.Add(monsterID, delaySecs);
            }
        }

        /// <summary>
        /// Returns a new list, so changes to it do not affect monsterTemplates.
        /// </summary>
        public List<string> GetTemplateNames()
        {
            List<string> monsterNames = new List<string>();
            foreach(string key in monsterTemplates.Keys)
            {
                monsterNames.Add(key);
            }
            return monsterNames;
        }

		/// <summary>
		/// The first spawn comes after 15 s and the first score after 1 s; harmony starts full at
		/// 1.0.
		/// </summary>
		private void DefaultClocks()
		{
			spawnDelay = MH_MS_SPAWN_BASE;
			spawnClock = 0.0f;
            multispawnClock = 0.0f;
			scoreClock = MH_MS_SCOREDELAY;
			currScore = 0;
			harmony = 1.0f;
		}

        /// <summary>
        /// Fills six templates keyed by monsterName; each string is a want name that ChangeWants
        /// passes to WantSafe.GetWantData. The room, monster and decor lists must not be empty,
        /// because ChangeWants indexes them through Next(count) or Next(count * 2 - 1).
        /// </summary>
        private void PopulateMonsterTemplates()
        {
			// Fishosaurus ///////////////////////////////////////
            DmMonster fTemplate = new DmMonster();
            fTemplate.monsterName = MH_MS_FISHOSAURUS;
            // The monster turns angry after 20 s of unmet wants in a room, and its drain then
            // ramps from 0.008 to 0.01 harmony per second over the next 5 s.
            fTemplate.angerDelay = 20.0f;
            fTemplate.harmonyPeriod = 5.0f;
            fTemplate.minHarmony = 0.008f;
            fTemplate.maxHarmony = 0.01f;
            fTemplate.imageName = "Fishosaurus";
            // Monster cuts these to whole seconds, giving a want swap every 7 to 20 s while wants
            // are met.
            fTemplate.minWantSwapPeriod = 7.0f;
            fTemplate.maxWantSwapPeriod = 20.0f;

            fTemplate.roomWants = new List<string>()
            {
                "bedroomYes",
                "receptionYes",
                "restaurantYes",
                "barYes",
                "discoNo",
                "toiletYes"
            };

            fTemplate.monsterWants = new List<string>()
            {
                "vampireNo",
                "succubusNo",
                "shoblinYes"
            };

            fTemplate.colourWants = new List<string>()
            {
                "greenYes",
                "blueYes",
                "blueNo",
                "redNo",
                "yellowNo",
                "yellowYes",
                "purpleNo"
            };

            fTemplate.decorWants = new List<string>()
            {
                "TVNo",
                "DrawersYes",
                "PlantYes",
                "PlantNo",
                "WindowYes",
                "ChairYes",
                "ChairNo",
                "LampNo"
            };

            // Dictionary.Add throws ArgumentException on a repeated key, so each monsterName must
            // be distinct.
            monsterTemplates.Add(fTemplate.monsterName, fTemplate);            

			// Vampire ///////////////////////////////////////
            DmMonster vTemplate = new DmMonster();
            vTemplate.monsterName = MH_MS_VAMPIRE;
            // Angry after only 3 s, but its drain climbs slowly over 30 s from 0.0001 to 0.008 per
            // second.
            vTemplate.angerDelay = 3.0f;
            vTemplate.harmonyPeriod = 30.0f;
            vTemplate.minHarmony = 0.0001f;
			vTemplate.maxHarmony = 0.008f;
            vTemplate.imageName = "Vampire";
            vTemplate.minWantSwapPeriod = 4.0f;
            vTemplate.maxWantSwapPeriod = 12.0f;

            vTemplate.roomWants = new List<string>()
            {
                "bedroomYes",
                "barYes",
                "receptionYes",
                "receptionNo",
                "restaurantNo",
                "discoYes"
            };

            vTemplate.monsterWants = new List<string>()
            {
                "succubusYes",
                "fishosaurusNo",
                "fishosaurusYes",
                "werebeaverYes"
            };

            vTemplate.colourWants = new List<string>()
            {
                "redYes",
                "yellowNo",
                "greenNo",
                "blueNo",
                "purpleYes",
                "blueYes",
            };

            vTemplate.decorWants = new List<string>()
            {
                "WindowNo",
                "LampNo",
                "ChairYes",
                "PlantNo",
                "PlantYes",
                "DrawersNo",
                "DrawersYes",
                "TVNo",
                "TVYes"
            };

            monsterTemplates.Add(vTemplate.monsterName, vTemplate);
            

            // Succubus ///////////////////////////////////////
            DmMonster sucTemplate = new DmMonster();
            sucTemplate.monsterName = MH_MS_SUCCUBUS;
            sucTemplate.angerDelay = 10.0f;
            sucTemplate.harmonyPeriod = 20.0f;
            sucTemplate.minHarmony = 0.002f;
            sucTemplate.maxHarmony = 0.008f;
            sucTemplate.imageName = "Succubus";
            sucTemplate.minWantSwapPeriod = 3.0f;
            sucTemplate.maxWantSwapPeriod = 12.0f;

            sucTemplate.roomWants = new List<string>()
            {
                "bedroomYes",
                "receptionNo",
                "receptionYes",
                "barYes",
                "restaurantNo",
                "discoYes",
                "toiletYes",
            };

            sucTemplate.monsterWants = new List<string>()
            {
                "vampireYes",
                "fishosaurusYes",
                "shoblinYes",
                "werebeaverYes",
                "cowboyYes"
            };

            sucTemplate.colourWants = new List<string>()
            {
                "redYes",
                "purpleYes",
                "yellowNo",
                "yellowYes",
                "blueNo",
                "greenNo"
            };

            sucTemplate.decorWants = new List<string>()
            {
                "LampYes",
                "LampNo",
                "TVNo",
                "PlantNo",
                "ChairYes",
                "WindowNo"
            };
            
            monsterTemplates.Add(sucTemplate.monsterName, sucTemplate);

            // WereBurr ///////////////////////////////////////
            DmMonster burrTemplate = new DmMonster();
            burrTemplate.monsterName = MH_MS_WEREBEAVER;
            // Slow to anger at 30 s, but its drain rises from 0.001 to 0.05 per second within 5 s.
            burrTemplate.angerDelay = 30.0f;
            burrTemplate.harmonyPeriod = 5.0f;
            burrTemplate.minHarmony = 0.001f;
            burrTemplate.maxHarmony = 0.05f;
            burrTemplate.imageName = "Werebeaver";
            burrTemplate.minWantSwapPeriod = 5.0f;
            burrTemplate.maxWantSwapPeriod = 10.0f;

            burrTemplate.roomWants = new List<string>()
            {
                "bedroomYes",
                "discoNo",
                "barNo",
                "restaurantNo",
                "toiletYes",
            };

            burrTemplate.monsterWants = new List<string>()
            {
                "vampireYes",
                "fishosaurusYes",
                "shoblinNo",
                "succubusNo",
                "cowboyNo",
                "cowboyYes"
            };

            burrTemplate.colourWants = new List<string>()
            {
                "redNo",
                "yellowNo",
                "blueNo",
                "purpleNo",
                "greenNo"
            };

            burrTemplate.decorWants = new List<string>()
            {
                "TVYes",
                "WindowYes",
                "WindowNo",
                "ChairNo",
                "PlantYes",
                "DrawersYes",
                "DrawersNo",
                "LampYes",
                "LampNo"
            };

            monsterTemplates.Add(burrTemplate.monsterName, burrTemplate);

            // Shoblin ///////////////////////////////////////
            DmMonster shoTemplate = new DmMonster();
            shoTemplate.monsterName = MH_MS_SHOBLIN;
            shoTemplate.angerDelay = 5.0f;
            shoTemplate.harmonyPeriod = 30.0f;
            shoTemplate.minHarmony = 0.002f;
            shoTemplate.maxHarmony = 0.03f;
            shoTemplate.imageName = "Shoblin";
            shoTemplate.minWantSwapPeriod = 10.0f;
            shoTemplate.maxWantSwapPeriod = 20.0f;

            shoTemplate.roomWants = new List<string>()
            {
                "bedroomYes",
                "barNo",
                "barYes",
                "discoNo",
                "restaurantYes",
                "toiletNo",
            };

            shoTemplate.monsterWants = new List<string>()
            {
                "vampireNo",
                "fishosaurusYes",
                "werebeaverYes",
                "succubusNo",
            };

            shoTemplate.colourWants = new List<string>()
            {
                "blueYes",
                "purpleYes",
                "redNo",
                "yellowNo",
                "greenNo",
                "greenYes"
            };

            shoTemplate.decorWants = new List<string>()
            {
                "DrawersYes",
                "LampNo",
                "LampYes",
                "ChairYes",
                "ChairNo",
                "PlantYes",
                "TVYes",
                "TVNo"
            };

            monsterTemplates.Add(shoTemplate.monsterName, shoTemplate);

            // Cowboy ///////////////////////////////////////
            DmMonster cowTemplate = new DmMonster();
            cowTemplate.monsterName = MH_MS_COWBOY;
            cowTemplate.angerDelay = 5.0f;
            cowTemplate.harmonyPeriod = 10.0f;
            cowTemplate.minHarmony = 0.005f;
            cowTemplate.maxHarmony = 0.08f;
            cowTemplate.imageName = "Cowboy";
            cowTemplate.minWantSwapPeriod = 20.0f;
            cowTemplate.maxWantSwapPeriod = 25.0f;

            // Every category lists both the yes and no form of each option.
            cowTemplate.roomWants = new List<string>
            {
                "bedroomYes",
                "bedroomNo",
                "barNo",
                "barYes",
                "restaurantYes",
                "restaurantNo",
                "toiletYes",
                "toiletNo",
                "receptionYes",
                "receptionNo",
                "discoYes",
                "discoNo",
            };

            cowTemplate.monsterWants = new List<string>
            {
                "vampireNo",
                "vampireYes",
                "fishosaurusNo",
                "fishosaurusYes",
                "werebeaverNo",
                "werebeaverYes",
                "succubusNo",
				"succubusYes",
                "shoblinNo",
                "shoblinYes"
            };

            cowTemplate.colourWants = new List<string>
            {
                "blueNo",
                "blueYes",
                "purpleNo",
                "purpleYes",
                "redNo",
                "redYes",
                "yellowNo",
                "yellowYes",
                "greenNo",
                "greenYes"
            };

            cowTemplate.decorWants = new List<string>
            {
                "DrawersNo",
                "DrawersYes",
                "LampNo",
                "LampYes",
                "PlantNo",
                "PlantYes",
                "WindowNo",
                "WindowYes",
                "TVNo",
                "TVYes",
                "ChairNo",
                "ChairYes"
            };

            monsterTemplates.Add(cowTemplate.monsterName, cowTemplate);
        }

        public bool ValidateMonsterWants()
        {
            return true;
        }
        /// <summary>
        /// Set lazily by GetInstance and cleared by CleanUp.
        /// </summary>
        private static MonsterManager singleton = null;
    }
}
