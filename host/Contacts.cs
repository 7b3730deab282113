// The engine's physics contacts and touch input, which the stand-in does not detect: the host turns
// `tap`, `pass`, `graze`, `reverse`, `ceiling`, `land` and `endwall` into the messages the engine would
// send to the ball, with the ball moved to the contact point.
using System;
using UnityEngine;

namespace Host
{
    public partial class Game
    {
        /// <summary>Presses and releases the screen in the middle, a frame each.</summary>
        public void Tap()
        {
            // Each state is held for one engine step, so the press and the release fall in
            // different frames; the point is half the screen width and height.
            Input.Press(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
            Frames(1);
            Input.Release();
            Frames(1);
        }

        /// <summary>
        /// Sends the contact messages for one command word, then steps one frame; a word not listed
        /// here sends nothing but still advances that frame.
        /// </summary>
        public void Contact(string kind)
        {
            GameObject player = GameManager.PlayerManager.player.gameObject;
            BorderManager border = GameManager.BorderManager;
            switch (kind)
            {
                case "pass":
                    // Pass and reverse use the same two ring triggers and differ only in order:
                    // top then bottom for pass, bottom then top for reverse.
                    Trigger(player, Collider(FrontRing(), "m_TriggerTop"));
                    Trigger(player, Collider(FrontRing(), "m_TriggerBottom"));
                    break;
                case "reverse":
                    Trigger(player, Collider(FrontRing(), "m_TriggerBottom"));
                    Trigger(player, Collider(FrontRing(), "m_TriggerTop"));
                    break;
                case "graze":
                    Hit(player, Collider(FrontRing(), "m_Collider_Left"));
                    break;
                case "ceiling":
                    Hit(player, (Collider2D)Scene.Get(border, "m_TopCollider"));
                    break;
                case "land":
                    Hit(player, (Collider2D)Scene.Get(border, "m_LandCollider"));
                    break;
                case "endwall":
                    Trigger(player, (Collider2D)Scene.Get(border, "m_Wall_Right_Trigger"));
                    break;
            }
            // The step after the messages lets the engine react to them, and Frames then prints
            // any exception they raised.
            Frames(1);
        }

        private static Ring FrontRing()
        {
            // The front ring is element 0 of the stage manager's m_Rings; an empty or null array
            // throws, which Run prints as "error: no ring in play".
            Ring[] rings = (Ring[])Scene.Get(GameManager.StageManager, "m_Rings");
            if (rings == null || rings.Length == 0)
            {
                throw new InvalidOperationException("no ring in play");
            }
            return rings[0];
        }

        private static Collider2D Collider(Ring ring, string field)
        {
            return ((ColliderTrigger)Scene.Get(ring, field)).GetComponent<Collider2D>();
        }

        private static void MoveTo(GameObject player, Collider2D other)
        {
            Vector3 at = other.transform.position;
            // Ring triggers carry a ColliderTrigger, and the ball is put on their x and y; walls
            // and land move the ball only to their y, keeping its x. Its z is kept either way.
            if (other.GetComponent<ColliderTrigger>() != null)
            {
                player.transform.position = new Vector3(at.x, at.y, player.transform.position.z);
            }
            else
            {
                player.transform.position = new Vector3(player.transform.position.x, at.y, player.transform.position.z);
            }
        }

        /// <summary>A trigger contact reaches both objects, as in the engine.</summary>
        private static void Trigger(GameObject player, Collider2D other)
        {
            // An inactive or disabled collider throws before the ball is moved, so no message is
            // sent to either side.
            if (!other.gameObject.activeInHierarchy || !other.enabled)
            {
                throw new InvalidOperationException(other.name + " is not active");
            }
            MoveTo(player, other);
            player.SendMessage("OnTriggerEnter2D", other);
            other.gameObject.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        }

        private static void Hit(GameObject player, Collider2D other)
        {
            MoveTo(player, other);
            // Each side gets a Collision2D built from the other side's collider; unlike Trigger,
            // no active check is made here.
            player.SendMessage("OnCollisionEnter2D", new Collision2D(other));
            other.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(player.GetComponent<Collider2D>()));
        }
    }
}
