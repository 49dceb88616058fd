// Replacement for the iTween plugin (outside code that no registry serves): the calls the game makes.
// Each tween is a component on its object: after its delay it sends onstart, moves the object over
// simulated frames with its ease, sets the exact target, sends oncomplete and removes itself.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each call adds a tween component that waits, eases its object's transform over frames toward the
/// target and then removes itself.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInQuad,
        easeInQuint
    }

    Hashtable args;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, t =>
        {
            // Only a Vector3 position is read; iTween also takes a Transform and separate x, y and
            // z keys, which this stub ignores.
            Vector3 from = t.position, to = (Vector3)args["position"];
            return p => t.position = from + (to - from) * p;
        });
    }

    public static void MoveAdd(GameObject target, Hashtable args)
    {
        Launch(target, args, t =>
        {
            Vector3 from = t.position, amount = (Vector3)args["amount"];
            return p => t.position = from + amount * p;
        });
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, t => Turn(t, (Vector3)args["rotation"]));
    }

    /// <summary>Turns the yaw to face the point: yaw 0 faces +z, 90 faces +x.</summary>
    public static void LookTo(GameObject target, Vector3 looktarget, float time)
    {
        Launch(target, Hash("time", time), t =>
        {
            float dx = looktarget.x - t.position.x, dz = looktarget.z - t.position.z;
            float yaw = dx == 0 && dz == 0 ? t.rotation.eulerAngles.y : MathF.Atan2(dx, dz) * Mathf.Rad2Deg;
            return Turn(t, new Vector3(0, yaw, 0));
        });
    }

    /// <summary>Shakes, weaker as it goes, and comes back to where it started.</summary>
    public static void ShakeRotation(GameObject target, Hashtable args)
    {
        Launch(target, args, t =>
        {
            Quaternion from = t.rotation;
            Vector3 amount = (Vector3)args["amount"];
            return p => t.rotation = from * Quaternion.Euler(amount.x * UnityEngine.Random.Range(-1f, 1f) * (1 - p),
                amount.y * UnityEngine.Random.Range(-1f, 1f) * (1 - p), amount.z * UnityEngine.Random.Range(-1f, 1f) * (1 - p));
        });
    }

    static Action<float> Turn(Transform t, Vector3 to)
    {
        Vector3 from = t.rotation.eulerAngles;
        return p => t.rotation = Quaternion.Euler(from.x + Mathf.DeltaAngle(from.x, to.x) * p,
            from.y + Mathf.DeltaAngle(from.y, to.y) * p, from.z + Mathf.DeltaAngle(from.z, to.z) * p);
    }

    static void Launch(GameObject target, Hashtable args, Func<Transform, Action<float>> prepare)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.StartCoroutine(tween.Run(prepare));
    }

    IEnumerator Run(Func<Transform, Action<float>> prepare)
    {
        yield return new WaitForSeconds(Get("delay", 0f));
        Send("onstart");
        Action<float> apply = prepare(transform);
        float time = Get("time", 1f);
        for (float elapsed = 0; elapsed < time;)
        {
            yield return null;
            elapsed += Time.deltaTime;
            apply(Ease(Mathf.Min(elapsed / time, 1)));
        }
        apply(1);
        Send("oncomplete");
        Destroy(this);
    }

    float Ease(float p)
    {
        // With no easetype the ease is linear here, unlike iTween, whose default is easeOutExpo.
        switch (Get("easetype", EaseType.linear))
        {
            case EaseType.easeInQuad:
                return p * p;
            case EaseType.easeInQuint:
                return p * p * p * p * p;
            default:
                return p;
        }
    }

    T Get<T>(string key, T fallback)
    {
        return !args.ContainsKey(key) ? fallback : args[key] is T ? (T)args[key] : (T)Convert.ChangeType(args[key], typeof(T));
    }

    void Send(string callback)
    {
        if (args.ContainsKey(callback))
        {
            GameObject target = args.ContainsKey(callback + "target") ? (GameObject)args[callback + "target"] : gameObject;
            target.SendMessage((string)args[callback], args[callback + "params"]);
        }
    }
}
