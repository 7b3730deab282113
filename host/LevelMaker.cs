// The level-maker scene (`--level-maker N`): LevelMakerManager with its walls and a container of rings
// placed as a designer would, beside the game. `capture` prints that layout in the level file format
// (Resources/Data/Data_N.json); a second later the level maker clears the container and starts level N.
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Host
{
    internal static class LevelMaker
    {
        /// <summary>
        /// The object stays inactive while the manager's fields and children are set, and is
        /// activated only at the end, so anything the manager does on activation finds them in
        /// place.
        /// </summary>
        public static void Build(int level)
        {
            GameObject go = new GameObject("LevelMaker");
            go.SetActive(false);
            LevelMakerManager maker = go.AddComponent<LevelMakerManager>();
            maker.level = level;
            // The walls sit at local y 5 and -5 and the end line at local x 19, all under the
            // LevelMaker object.
            Transform top = Wall("WallTop", go.transform, 5.0f, maker, "m_WallTop", "m_WallTopView");
            Transform land = Wall("WallLand", go.transform, -5.0f, maker, "m_WallLand", "m_WallLandView");
            GameObject end = new GameObject("WallEnd");
            end.transform.SetParent(go.transform, false);
            end.transform.localPosition = new Vector3(19, 0, 0);
            Scene.Set(maker, "m_WallEnd", end.transform);
            GameObject container = new GameObject("Container");
            container.transform.SetParent(go.transform, false);
            Scene.Set(maker, "m_Container", container.transform);
            // Four rings: the first becomes the prepared one, the second is turned 20 degrees, the
            // third moves vertically and the fourth horizontally.
            Place("Ring_Small", container.transform, new Vector3(4.5f, 0, 0), 0, null);
            Place("Ring_Middle", container.transform, new Vector3(8, 1, 0), 20, null);
            Place("Ring_Small", container.transform, new Vector3(11.5f, -1, 0), 0, "vertical");
            Place("Ring_Big", container.transform, new Vector3(15, 0.5f, 0), 0, "horizontal");
            go.SetActive(true);
        }

        /// <summary>
        /// Builds the wall and a child view with a 7.2 by 2 SpriteRenderer, and stores both in the
        /// manager under the given field names.
        /// </summary>
        private static Transform Wall(string name, Transform parent, float y, LevelMakerManager maker, string field, string viewField)
        {
            GameObject wall = new GameObject(name);
            wall.transform.SetParent(parent, false);
            wall.transform.localPosition = new Vector3(0, y, 0);
            GameObject view = new GameObject(name + "View");
            view.transform.SetParent(wall.transform, false);
            SpriteRenderer sprite = view.AddComponent<SpriteRenderer>();
            sprite.size = new Vector2(7.2f, 2);
            Scene.Set(maker, field, wall.transform);
            Scene.Set(maker, viewField, sprite);
            return wall.transform;
        }

        private static void Place(string prefab, Transform container, Vector3 position, float rotation, string motion)
        {
            // A copy of the ring from Scene.BuildRing is made under the container and renamed to
            // the prefab name, so the copy carries that name and not a clone suffix.
            Transform ring = Object.Instantiate(Scene.BuildRing(prefab).transform, container);
            ring.name = prefab;
            ring.localPosition = position;
            ring.localRotation = Quaternion.Euler(0, 0, rotation);
            Ring r = ring.GetComponent<Ring>();
            // childCount already includes this ring, so only the first ring placed sees 1 and is
            // marked as prepared.
            r.isPrepare = container.childCount == 1;
            if (motion != null)
            {
                r.moveAction_stay = false;
                r.moveAction_vertical = motion == "vertical";
                r.moveAction_horizontal = motion == "horizontal";
                r.moveVerticalSpeed = 0.05f;
                r.moveHorizontalSpeed = 0.05f;
                RingDirection direction = ring.GetComponent<RingDirection>();
                direction.moveHeight = 2;
                direction.moveLength = 2;
            }
        }

        /// <summary>The level maker's layout as a level file: walls, end line and the captured rings.</summary>
        public static string Capture()
        {
            // A missing level maker gives a text answer, not an exception, so the capture command
            // prints it like a result.
            LevelMakerManager maker = LevelMakerManager.Instance;
            if (maker == null)
            {
                return "error: no level maker (start with --level-maker N)";
            }
            StringBuilder sb = new StringBuilder();
            StageRingDetail[] rings = maker.ChekData();
            // The level maker holds no finish condition: a captured level is a common one (pass the
            // rings, reach the end wall).
            sb.Append("{\n");
            // num is the ring count: the four rings from Build give "num": 4.
            sb.Append("    \"condition\": { \"type\": \"common\", \"num\": ").Append(rings.Length).Append(" },\n");
            sb.Append("    \"endLine\": ").Append(Number(maker.endLine)).Append(",\n");
            sb.Append("    \"topWallPosition\": ").Append(Number(maker.topWallPosition)).Append(",\n");
            sb.Append("    \"landWallPosition\": ").Append(Number(maker.landWallPosition)).Append(",\n");
            sb.Append("    \"wallHeight\": ").Append(Number(maker.wallHeight)).Append(",\n");
            sb.Append("    \"rings\": [");
            for (int i = 0; i < rings.Length; i++)
            {
                sb.Append(i == 0 ? "\n" : ",\n").Append("        {");
                // Every public field of StageRingDetail is written, in the order reflection
                // returns them, so the record follows the class without naming its fields here.
                FieldInfo[] fields = typeof(StageRingDetail).GetFields();
                for (int f = 0; f < fields.Length; f++)
                {
                    object value = fields[f].GetValue(rings[i]);
                    sb.Append(f == 0 ? " " : ", ").Append('"').Append(fields[f].Name).Append("\": ").Append(Value(value));
                }
                sb.Append(" }");
            }
            sb.Append("\n    ]\n}");
            return sb.ToString();
        }

        /// <summary>
        /// Strings are quoted, bools become the JSON literals, a Vector3 becomes an object with x,
        /// y and z, and any other value is unboxed as a float.
        /// </summary>
        private static string Value(object value)
        {
            if (value is string)
            {
                return "\"" + value + "\"";
            }
            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }
            if (value is Vector3)
            {
                Vector3 v = (Vector3)value;
                return "{ \"x\": " + Number(v.x) + ", \"y\": " + Number(v.y) + ", \"z\": " + Number(v.z) + " }";
            }
            return Number((float)value);
        }

        private static string Number(float f)
        {
            // Rounds to three decimals, so 1.23456 gives 1.235. Any value that rounds to zero,
            // -0.0004 included, prints as "0", so no "-0" appears. The invariant culture keeps a
            // dot as the separator.
            return Mathf.Round(f * 1000) / 1000 == 0 ? "0" : (Mathf.Round(f * 1000) / 1000).ToString(CultureInfo.InvariantCulture);
        }
    }
}
