/*
 * Keeps one lazily created shared instance that carries five fixed levels, the title's chosen
 * level, speed and chaos, and a lookup of levels by name.
 */
using System.Collections.Generic;

namespace MCH_Global
{
    /// <summary>
    /// Holds the levels and the title's choices. It is a plain class, so it outlives scene loads.
    /// </summary>
    public class GameManager
    {
        private static GameManager _instance;

        public static GameManager Instance
        {
            // Builds the instance on first read, then keeps returning that same object.
            get { return _instance ?? (_instance = new GameManager()); }
        }

        public List<Levels> LevelList = new List<Levels>
        {
            new Levels { Name = "SOS", Message = "SOS" },
            new Levels { Name = "Hello", Message = "HELLO WORLD" },
            new Levels { Name = "Call", Message = "CQ CQ" },
            new Levels { Name = "Fox", Message = "QUICK BROWN FOX" },
            new Levels { Name = "Telegraph", Message = "WHAT HATH GOD WROUGHT" },
        };
        public Levels SelectedLevel;
        public int SelectedSpeed;
        public int SelectedChaos;

        public Levels GetLevelByName(string name)
        {
            // Returns the first level whose name matches exactly, case included, or null if none
            // does; "sos" gives null.
            return LevelList.Find(level => level.Name == name);
        }
    }
}
