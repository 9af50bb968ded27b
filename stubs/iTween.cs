// Stand-in for the iTween tween library: PunchPosition and PunchScale shake an object frame by
// frame for `time` seconds with a decaying wobble of `amount`, then put back the exact original
// value and remove the helper component.
using UnityEngine;

public static class iTween
{
    public static void PunchPosition(GameObject target, Vector3 amount, float time)
    {
        Find(target).Punch(false, amount, time);
    }

    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        Find(target).Punch(true, amount, time);
    }

    static Shaker Find(GameObject target)
    {
        Shaker shaker = target.GetComponent<Shaker>();
        if (shaker == null || shaker.done)
            shaker = target.AddComponent<Shaker>();
        return shaker;
    }

    // Added to the object being shaken. A punch on an object already being punched restarts it but
    // keeps the original value, so the object still ends as it was.
    public class Shaker : MonoBehaviour
    {
        class Shake
        {
            public Vector3 original, amount;
            public float time, elapsed;
        }

        Shake position, scale;
        internal bool done;

        internal void Punch(bool isScale, Vector3 amount, float time)
        {
            Shake shake = isScale ? scale : position;
            if (shake == null)
                shake = new Shake { original = isScale ? transform.localScale : transform.localPosition };
            shake.amount = amount;
            shake.time = time;
            shake.elapsed = 0;
            if (isScale) scale = shake; else position = shake;
        }

        void Update()
        {
            position = Step(position, false);
            scale = Step(scale, true);
            if (position == null && scale == null && !done)
            {
                done = true;
                Destroy(this);
            }
        }

        // While the object is inactive it does not move, so it shows its original value.
        void OnDisable()
        {
            if (position != null) transform.localPosition = position.original;
            if (scale != null) transform.localScale = scale.original;
        }

        Shake Step(Shake shake, bool isScale)
        {
            if (shake == null)
                return null;
            shake.elapsed += Time.deltaTime;
            bool over = shake.elapsed >= shake.time;
            Vector3 value = shake.original;
            if (!over)
            {
                // Three swings back and forth, shrinking to nothing at the end.
                float t = shake.elapsed / shake.time;
                value = shake.original + shake.amount * (float)(System.Math.Sin(t * 6 * System.Math.PI) * (1 - t));
            }
            if (isScale) transform.localScale = value; else transform.localPosition = value;
            return over ? null : shake;
        }
    }
}
