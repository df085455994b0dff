/*
 * Strikes one fixed point three times, each time applying that hit's own effect list within
 * damageAreaRadius. The first burn happens at cast, then two more follow delayBetweenHits seconds
 * apart. OnCast fixes the point, spawns the area effect and starts the coroutine. Burn does the
 * per-hit work and, on the third hit, calls End, which fades the area effect and destroys the
 * skill object.
 */
using System.Collections;
using UnityEngine;

public class necromancer_ritual_skill : SkillScript
{
    public FX areaFx;
    public FX areaBurnFx;
    public FX areaBurnFx_first;
    public FX areaBurnFx_second;
    public FX areaBurnFx_third;

    public RPGEffect[] firstHit;
    public RPGEffect[] secondHit;
    public RPGEffect[] thirdHit;

    public float damageAreaRadius = 2f;
    public float fallbackRange = 5f;

    public float delayBetweenHits = 1f;

    private Actor _caster;
    private Actor _target;
    private Vector3 _castTargetPosition;
    private FX _areaFx;
    public override bool OnCast(Actor caster, Transform target)
    {
        _caster = caster;

        // The Actor may sit on the target transform itself or on one of its parents.
        if (target)
        {
            _target = target.GetComponent<Actor>();
            if (_target == null)
                _target = target.GetComponentInParent<Actor>();
        }

        // Without an actor, the point is the mouse cast position on keyboard and mouse, otherwise
        // fallbackRange units ahead of the caster.
        if (_target == null)
        {
            if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
                _castTargetPosition = parent.MouseCastPosition;
            else
                _castTargetPosition = _caster.transform.position + _caster.transform.forward * fallbackRange;
        }
        else
            _castTargetPosition = _target.transform.position;

        if (areaFx)
            _areaFx = FX.Spawn(areaFx, _castTargetPosition, Quaternion.identity).GetComponent<FX>();

        Burn(1);

        StartCoroutine(DoAreaBurnImpl());

        return false;
    }

    void Burn(int hit)
    {
        // A hit number outside 1 to 3 keeps firstHit and plays no numbered effect.
        RPGEffect[] currentHit = firstHit;

        switch (hit)
        {
            case 1:
                currentHit = firstHit;
                if (areaBurnFx_first)
                    FX.Spawn(areaBurnFx_first, _castTargetPosition, Quaternion.identity);
                break;
            case 2:
                currentHit = secondHit;
                if (areaBurnFx_second)
                    FX.Spawn(areaBurnFx_second, _castTargetPosition, Quaternion.identity);
                break;
            case 3:
                currentHit = thirdHit;
                if (areaBurnFx_third)
                    FX.Spawn(areaBurnFx_third, _castTargetPosition, Quaternion.identity);
                break;
        }

        if (currentHit != null)
            for (int i = 0; i < currentHit.Length; i++)
                parent.ApplyEffects(currentHit[i], _castTargetPosition, damageAreaRadius);

        if (areaBurnFx)
            FX.Spawn(areaBurnFx, _castTargetPosition, Quaternion.identity);

        // Only the third hit ends the skill, so with delayBetweenHits 1 the ritual lasts 2 seconds
        // from cast.
        if (hit == 3)
            End();
    }

    void End()
    {
        if (_areaFx)
            _areaFx.FadeOut(FX.ComponentMask.All, 3f);
        // End runs from inside the coroutine's last step, so the coroutine is stopped before the
        // object is destroyed.
        StopAllCoroutines();
        Destroy(gameObject);
    }

    IEnumerator DoAreaBurnImpl()
    {
        yield return new WaitForSeconds(delayBetweenHits);
        Burn(2);
        yield return new WaitForSeconds(delayBetweenHits);
        Burn(3);
    }
}
