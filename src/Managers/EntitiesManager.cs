/*
 * Keeps one shared list of destroyable entities and addresses them by string ID through a linear
 * search. Each helper looks the entity up, acts on the first match and does nothing when the ID is
 * unknown. Update and Draw run every entity that is not dead each frame.
 */
using System.Collections.Generic;

using BrimeRio.Entities;
using BrimeRio.Entities.Destroyable;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeRio.Managers
{
    public static class EntitiesManager
    {
        public static List<EBase> Entities = new List<EBase>();
        /// <summary>
        /// The size is applied before the entity joins the list, so it never updates or draws
        /// without one.
        /// </summary>
        public static void CreateEntitie(EBase Bas, Vector2 Size)
        {
            Bas.SetSize(Size);
            Entities.Add(Bas);
        }

        /// <summary>
        /// Returns the first entity whose ID matches, so with duplicate IDs every helper reaches
        /// only the earliest one. Returns null when nothing matches.
        /// </summary>
        public static EBase GetEntitie(string ID)
        {
            for (int i = 0; i < Entities.Count; i++)
            {
                if (Entities[i].ID == ID)
                    return Entities[i];
            }
            return null;
        }

        public static void RemoveEntitie(string ID) {
            if (GetEntitie(ID) != null)
                Entities.Remove(GetEntitie(ID)); 
        }
        public static void SetPos(Vector2 Pos, string ID)
        {
            if (GetEntitie(ID) != null)
                GetEntitie(ID).SetPos(Pos);
        }
        public static void HurtEntitie(float Dmg, string ID)
        {
            if (GetEntitie(ID) != null)
                GetEntitie(ID).TakeLife(Dmg);
        }
        public static void HealEntitie(float Heal, string ID)
        {
            if (GetEntitie(ID) != null)
                GetEntitie(ID).GiveLife(Heal);
        }

        /// <summary>
        /// An unknown ID reports as not dead.
        /// </summary>
        public static bool IsDead(string ID)
        {
            if (GetEntitie(ID) != null)
                return GetEntitie(ID).IsDead();
            else
                return false;
        }

        public static void ClearAll()
        {
            Entities.Clear();
        }

        public static void Update()
        {
            for (int i = 0; i < Entities.Count; i++)
                if (!Entities[i].IsDead() && Entities[i] != null)
                    Entities[i].Update();
        }
        public static void Draw(SpriteBatch batch)
        {
            for(int i = 0; i < Entities.Count; i++)
                if (!Entities[i].IsDead() && Entities[i] != null)
                    Entities[i].Draw(batch);
        }
    }
}
