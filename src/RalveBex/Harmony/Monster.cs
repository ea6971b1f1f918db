/*
 * Tracks one hotel guest's wants, mood and harmony cost over time. Update switches on wantsMet.
 * While wants are met, it counts down a random swap period and then calls ChangeWants to draw a
 * new Want. While they are unmet, it runs an anger clock inside a room, moves mood from HAPPY to
 * UNHAPPY to ANGRY, and drains MonsterManager's shared harmony through GetHarmonyImpact. Setting
 * Room moves the monster between rooms and forces a re-check of its want. GenerateScore pays out a
 * multiplier that grows by one with every new want and drops back to 1 when the monster turns
 * angry.
 */
using System;
using System.Collections.Generic;
using RalveBex.Framework;

namespace RalveBex.Harmony
{
    public class Monster : GameObj
    {
		/// <summary>
		/// The setter calls the old room's RemoveMonster before the new room's AddMonster, and null
		/// means outside any room. Clearing wantsMet makes the next Update test the current want in
		/// the new place instead of counting down to a swap.
		/// </summary>
		public Room Room
		{
			get { return currRoom; }
			set 
			{
				if (currRoom != null) { currRoom.RemoveMonster(this); }
				currRoom = value; 
				wantsMet = false;//allow them to update their wants again
				if (currRoom != null) { currRoom.AddMonster(this); }
			}
		}
		private Room currRoom = null;
        private Want currWant;
        private DmMonster monsterData;

        /// <summary>
        /// Seconds until the next want swap while wants are met; it starts at 0, so a want is drawn
        /// on the first Update.
        /// </summary>
        private float nextWantCountdown;
        /// <summary>
        /// True while counting down to a swap; false while checking and waiting on the current
        /// want.
        /// </summary>
        private bool wantsMet;
        /// <summary>
        /// Raised by ChangeWants and cleared by the next IsWantsChanged call; it starts true.
        /// </summary>
        private bool wantsChanged;

        private MH_MOOD mood;
		/// <summary>
		/// Seconds spent inside a room with an unmet want; it is reset to 0 whenever wantsMet
		/// flips.
		/// </summary>
		private float angerClock;
		/// <summary>
		/// Score paid per GenerateScore while happy in a room; it starts at 0, gains 1 per
		/// ChangeWants and is set to 1 on turning angry.
		/// </summary>
		private int scoreMultiplier;

        public Monster(DmMonster monsterData)
        {
            this.monsterData = monsterData;
            currWant = null;
            nextWantCountdown = 0.0f;
            // Starting in the met state with no want and a zero countdown makes the first Update
            // call ChangeWants at once.
            wantsMet = true;
            wantsChanged = true;

            mood = MH_MOOD.HAPPY;
			angerClock = 0.0f;
			scoreMultiplier = 0;
        }

        public void Update(float dt)
        {
            if (wantsMet)
            {
                // A want that no longer holds moves the monster to the unmet state with a fresh
                // anger clock.
                if (currWant != null && !currWant.IsSatisfied(this))
                {
                    wantsMet = false;
                    angerClock = 0.0f;

                    mood = MH_MOOD.UNHAPPY;
                }
                else
                {
                    //Room wants are met but not all of the requirements (ie autosatisfied)
                    //We should still swap to a new want sometimes, not on room entering
                    nextWantCountdown -= dt;
                    if (nextWantCountdown <= 0.0f)
                    {
                        System.Random r = Common.Random;
                        // Next's upper bound is exclusive, so the +1 makes the maximum reachable.
                        // Both bounds are cut to whole seconds, so 7.0 and 20.0 give 7 to 20
                        // seconds.
                        float period = r.Next((int)monsterData.minWantSwapPeriod, (int)monsterData.maxWantSwapPeriod + 1);
                        // Adding rather than assigning keeps the overshoot below zero, so time
                        // spent past the deadline shortens the next period.
                        nextWantCountdown += period;

                        // ChangeWants clears wantsMet, so the new want is tested on the next
                        // Update.
                        ChangeWants(true);    
                    }
                }
            }
            else
            {
                // A monster with no want counts as satisfied.
                if (currWant == null || currWant.IsSatisfied(this))
                {
                    wantsMet = true;
                    angerClock = 0.0f;

                    mood = MH_MOOD.HAPPY;
                }
                else
                {
                    if (Room != null)
                    {//as wants are not met, and we are in a room, we want to delay our anger
                        // Outside a room the clock holds still, so anger builds only while the
                        // monster is placed in a room.
                        angerClock += dt;
                    }

                    //calculate mood based on wants and anger clock (which counts up when in a room with unmet wants)
                    if (mood == MH_MOOD.HAPPY)
                    {
                        // A HAPPY monster becomes UNHAPPY on its first unmet frame. It goes
                        // straight on to ANGRY in that same frame if the clock has already reached
                        // angerDelay.
                        mood = MH_MOOD.UNHAPPY;
                        if (monsterData.angerDelay <= angerClock)
                        {
                            mood = MH_MOOD.ANGRY;
                            // Anger throws away the multiplier built up through earlier wants.
                            scoreMultiplier = 1;
                        }
                    }
                    else if (mood == MH_MOOD.UNHAPPY)
                    {
                        if (monsterData.angerDelay <= angerClock)
                        {
                            mood = MH_MOOD.ANGRY;
                            scoreMultiplier = 1;
                        }
                    }

					// This runs on every unmet frame, but GetHarmonyImpact returns 0 unless the
					// mood is ANGRY.
					MonsterManager.GetInstance().ReduceHarmony(GetHarmonyImpact(dt));
                }	
            }
        }

        public MH_MOOD GetMood()
        {
            return mood;
        }

        public string GetMonsterType()
        {
            return monsterData.monsterName;
        }

        public string GetMonsterImage()
        {
            return monsterData.imageName;
        }

        public int GenerateScore()
        {
			// Only a happy monster inside a room scores; every other case yields 0.
			if (Room == null) { return 0; }
			else if (mood == MH_MOOD.ANGRY) { return 0; }
			else if (mood == MH_MOOD.UNHAPPY) { return 0; }
			else if (mood == MH_MOOD.HAPPY) { return scoreMultiplier; }
			else
			{
				Console.WriteLine("ERROR: Monster was in unknown mood when requesting score.");
				return 0;
			}
        }

        /// <summary>
        /// Harmony lost this frame by an angry monster: minHarmony per second up to angerDelay,
        /// maxHarmony per second from angerDelay + harmonyPeriod on, and a straight line between
        /// the two.
        /// </summary>
        public float GetHarmonyImpact(float dt)
        {
			if(mood != MH_MOOD.ANGRY){return 0.0f;}

			if (angerClock <= monsterData.angerDelay)
			{
				return monsterData.minHarmony * dt;
			}
			else if (angerClock >= monsterData.angerDelay + monsterData.harmonyPeriod)
			{
				return monsterData.maxHarmony * dt;
			}
			else
			{
				// Vampire: delay 3, period 30, min 0.0001, max 0.008. At a clock of 18, percentage
				// is (18 - 3) / 30 = 0.5, so the rate is 0.0001 + 0.5 * 0.0079 = 0.00405 per
				// second, times dt.
				float percentage = (angerClock - monsterData.angerDelay) / monsterData.harmonyPeriod;
				float fullRange = monsterData.maxHarmony - monsterData.minHarmony;
                return (monsterData.minHarmony + (percentage * fullRange)) * dt;
			}
        }

        public List<string> GetWantNames()
        {
            if (currWant == null)
            {
                return new List<string>();
            }
            else
            {
                return currWant.GetWantNames();
            }
        }

        /// <summary>
        /// Read-once flag: returns true once after each want change, then false until the next
        /// change.
        /// </summary>
        public bool IsWantsChanged()
        {
            if (wantsChanged == true)
            {
                wantsChanged = false;
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool WillShareWith(string monster)
        {
            // With no want, the monster has no objection to sharing.
            if (currWant != null)
            {
                return currWant.WillShareWith(monster);
            }
			return true;
        }

        /// <summary>
        /// Builds a Want from up to four parts, in this order: a room part, an optional monster
        /// part, and for a positive bedroom room part an optional decor part and colour part. Each
        /// later part is checked by WantSafe.CanBeSatisfied against the parts already chosen and is
        /// redrawn until it passes or a no-care entry is drawn. Debug only adds console output.
        /// </summary>
        private void ChangeWants(bool debug)
        {
            List<DmWant> newWants = new List<DmWant>();
            // Next(5) gives 0 to 4, so a room want from the list is picked 3 times in 5 and the
            // plain bedroom want 2 times in 5.
            int batch = Common.Random.Next(5);
            
            DmWant roomChoice = null;
            if (batch >= 2)//pick a room want
            {
                int roomIndex = Common.Random.Next(monsterData.roomWants.Count);
                string roomWant = monsterData.roomWants[roomIndex];
                roomChoice = WantSafe.GetInstance().GetWantData(roomWant);
                // Redraws until the current hotel has a special room matching the want's target
                // item.
                while (HotelManager.CurrentHotel.HasSpecialRoom(roomChoice.targetItem) == false)
                {
                    roomIndex = Common.Random.Next(monsterData.roomWants.Count);
                    roomWant = monsterData.roomWants[roomIndex];
                    roomChoice = WantSafe.GetInstance().GetWantData(roomWant);
                }

                newWants.Add(roomChoice);
            }
            else// bedroom  
            {
                roomChoice = WantSafe.GetInstance().GetWantData("bedroomYes");
                newWants.Add(roomChoice);
            }

            bool monsterWantFin = false;
            DmWant monsterChoice = null;
            
            while (monsterWantFin == false)
            {
                // Next(2n - 1) yields 0 to 2n - 2, and any index of n or more means no monster
                // want. With n = 3, Next(5) gives a want for 0 to 2 and none for 3 or 4, so 3
                // draws in 5 pick a want.
                int monsterIndex = Common.Random.Next(monsterData.monsterWants.Count * 2 - 1);
                if (monsterIndex >= monsterData.monsterWants.Count)
                {//this is a "no care" entry
                    monsterWantFin = true;
                    monsterChoice = null;
                }
                else
                {
                    string monsterWant = monsterData.monsterWants[monsterIndex];
                    monsterChoice = WantSafe.GetInstance().GetWantData(monsterWant);

                    // A want that cannot be met together with the room choice is dropped, and the
                    // loop draws again.
                    monsterWantFin = WantSafe.GetInstance().CanBeSatisfied(monsterData.monsterName, roomChoice, monsterChoice, null, null);
                    if (debug && !monsterWantFin)
                    {
                        Console.WriteLine("Monster want invalid - " + monsterChoice.wantName);
                    }
                }
            }

            if (monsterChoice != null)
            {
                newWants.Add(monsterChoice);
            }
        
            bool decorWantFin = false;
            DmWant decorChoice = null;

            //if bedroom, add a decor want
            if (roomChoice.negative == false && roomChoice.targetItem == "bedroom")
            {
                // Uses the same no-care scheme as the monster draw, checked against the room and
                // monster choices.
                while (decorWantFin == false)
                {
                    int decorIndex = Common.Random.Next(monsterData.decorWants.Count * 2 - 1);
                    if (decorIndex >= monsterData.decorWants.Count)
                    {//this is a "no care" entry
                        decorWantFin = true;
                        decorChoice = null;
                    }
                    else
                    {
                        string decorWant = monsterData.decorWants[decorIndex];
                        decorChoice = WantSafe.GetInstance().GetWantData(decorWant);

                        decorWantFin = WantSafe.GetInstance().CanBeSatisfied(monsterData.monsterName, roomChoice, monsterChoice, decorChoice, null);
                        if (debug && !decorWantFin)
                        {
                            Console.WriteLine("Decor want invalid - " + decorChoice.wantName);
                        }
                    }
                }

                if (decorChoice != null)
                {
                    newWants.Add(decorChoice);
                }

            }
            
            //if bedroom with no monster/decor, add a colour want
            bool colourWantFin = false;
            DmWant colourChoice = null;
            int colourAttempts = 0;//prevent infinite loops
            

            // A colour is drawn only for a positive bedroom want that still lacks a monster or a
            // decor part.
            if (roomChoice.negative == false && roomChoice.targetItem == "bedroom" && (decorChoice == null || monsterChoice == null))
            {
                while (colourWantFin == false)
                {
                    int colourIndex = 0;
                    if (colourAttempts <= 3)
                    {
                        // With neither chosen, the range has no no-care entries, so the loop ends
                        // with a colour unless every draw fails the check.
                        if (monsterChoice == null && decorChoice == null)
                        {
                            colourIndex = Common.Random.Next(monsterData.colourWants.Count);
                        }
                        else
                        {
                            colourIndex = Common.Random.Next(monsterData.colourWants.Count * 2 - 1);
                        }
                    }
                    else
                    {
                        // When colourAttempts is above 3, the index is forced to no-care, so the
                        // loop runs at most five times.
                        colourIndex = monsterData.colourWants.Count;
                    }

                    if (colourIndex >= monsterData.colourWants.Count)
                    {
                        colourWantFin = true;
                        colourChoice = null;
                    }
                    else
                    {
                        string colourWant = monsterData.colourWants[colourIndex];
                        colourChoice = WantSafe.GetInstance().GetWantData(colourWant);

                        colourWantFin = WantSafe.GetInstance().CanBeSatisfied(monsterData.monsterName, roomChoice, monsterChoice, decorChoice, colourChoice);
                        if (debug && !colourWantFin)
                        {
                            Console.WriteLine("Colour want invalid - " + colourChoice.wantName);
                        }
                    }
                    colourAttempts++;
                }

                if (colourChoice != null)
                {
                    newWants.Add(colourChoice);
                }

            }
            if (debug)
            {
                Console.WriteLine("Room: " + roomChoice.wantName);
                if (monsterChoice != null) Console.WriteLine("Monster: " + monsterChoice.wantName);
                else Console.WriteLine("Monster: NONE");
                if (colourChoice != null) Console.WriteLine("Colour: " + colourChoice.wantName);
                else Console.WriteLine("Colour: NONE");
                if (decorChoice != null) Console.WriteLine("Decor: " + decorChoice.wantName);
                else Console.WriteLine("Decor: NONE");
            }
            // The new want sets wantsChanged for IsWantsChanged and returns to the unmet state, so
            // it is tested next Update; the score multiplier also gains 1.
            currWant = new Want(newWants);
            wantsChanged = true;
            wantsMet = false;
			scoreMultiplier++;
        }
    }
}
