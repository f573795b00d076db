// Stand-in for the game engine (Unity can't be had here): its vectors, rotations, colours and
// assets, with only the members the game's scripts call.
using System;

namespace UnityEngine {

    public struct Vector3 {

        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance <= maxDistanceDelta) { return target; }
            float k = maxDistanceDelta / distance;
            return new Vector3(current.x + (target.x - current.x) * k, current.y + (target.y - current.y) * k, current.z + (target.z - current.z) * k);
        }
    }

    public struct Quaternion {

        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>
        /// The rotation whose forward (z) axis points along forward, with y kept up; a zero vector
        /// gives identity.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            float length = Vector3.Distance(forward, new Vector3());
            if (length == 0) { return identity; }
            Vector3 f = new Vector3(forward.x / length, forward.y / length, forward.z / length);
            float flat = MathF.Sqrt(f.x * f.x + f.z * f.z);
            Vector3 r = new Vector3(f.z / flat, 0, -f.x / flat);
            Vector3 u = new Vector3(f.y * r.z, f.z * r.x - f.x * r.z, -f.y * r.x);
            // The rotation matrix has the columns r, u and f.
            return new Quaternion(
                MathF.CopySign(MathF.Sqrt(MathF.Max(0, 1 + r.x - u.y - f.z)) / 2, u.z - f.y),
                MathF.CopySign(MathF.Sqrt(MathF.Max(0, 1 - r.x + u.y - f.z)) / 2, f.x - r.z),
                MathF.CopySign(MathF.Sqrt(MathF.Max(0, 1 - r.x - u.y + f.z)) / 2, r.y - u.x),
                MathF.Sqrt(MathF.Max(0, 1 + r.x + u.y + f.z)) / 2);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            float sign = dot < 0 ? -1 : 1;
            float wa = 1 - t, wb = t * sign;
            if (dot * sign < 0.9995f)
            {
                float angle = MathF.Acos(dot * sign);
                wa = MathF.Sin((1 - t) * angle) / MathF.Sin(angle);
                wb = sign * MathF.Sin(t * angle) / MathF.Sin(angle);
            }
            Quaternion q = new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
            float norm = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / norm, q.y / norm, q.z / norm, q.w / norm);
        }
    }

    public struct Color {

        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color blue => new Color(0, 0, 1);
    }

    /// <summary>
    /// Unity creates a material only from a shader or another material; in this stub, a material
    /// made with no arguments carries just a name.
    /// </summary>
    public class Material : Object {
    }

    /// <summary>
    /// Unity makes sprites through Sprite.Create and has no public constructor; here a sprite is
    /// only a name.
    /// </summary>
    public class Sprite : Object {
    }
}

namespace UnityEngine.UI {

    public class Text : Behaviour {

        public string text = "";
    }

    public class Image : Behaviour {

        public Sprite sprite;
    }

    public class Slider : Behaviour {

        /// <summary>
        /// Unity's slider clamps value to its minimum and maximum, 0 to 1 by default; this plain
        /// field takes any number.
        /// </summary>
        public float value;
    }
}
