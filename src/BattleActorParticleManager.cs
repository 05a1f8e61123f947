/*
 * Keeps one flat pool of particle effects for battle actors. `CreateParticles` despawns the
 * existing pool and spawns a fresh set of the requested size. `RegisterParticle` hides each
 * effect, attaches it under this object and stores it once. `TakeInactiveParticle` shows and
 * detaches the first effect whose `isActive` is false. `ReleaseAll` despawns everything and also
 * runs when the singleton is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PELRINEX.Libs;

/// <summary>
/// 파티클 관리 클래스
/// </summary>
public class BattleActorParticleManager : PELRINEXMonoSingleton<BattleActorParticleManager>
{
    /// <summary>
    /// 파티클 관리 리스트
    /// </summary>
    private List<ParticleEffect> particles = new List<ParticleEffect>();

    protected override void OnSingletonDestroy()
    {
        ReleaseAll();
    }

    /// <summary>
    /// 파티클 생성
    /// </summary>
    public void CreateParticles(int count)
    {
        // Releasing first makes the pool size equal `count` exactly. A `count` of 0 or less leaves
        // the pool empty.
        ReleaseAll();

        for (int i = 0; i < count; ++i)
        {
            var particle = new ParticleEffect();
            particle.Spawn();
            RegisterParticle(particle);
        }
    }

    /// <summary>
    /// 파티클 정보 저장
    /// </summary>
    public void RegisterParticle(ParticleEffect particle)
    {
        if(null == particle)
        {
            return;
        }

        // Hide and attach happen before the duplicate check, so re-registering an existing effect
        // still resets its visibility and parent.
        particle.Hide();
        particle.AttachTo(transform, false);

        for (int i = 0; i < particles.Count; ++i)
        {
            if( particles[i].Equals(particle))
            {
                return;
            }
        }
        particles.Add(particle);
    }

    /// <summary>
    /// 파티클 정보 가져오기
    /// </summary>
    /// <returns>The actor particle.</returns>
    public ParticleEffect TakeInactiveParticle()
    {
        // Effects are scanned in registration order.
        for (int i = 0; i < particles.Count; ++i)
        {
            if (!particles[i].isActive )
            {
                particles[i].Show();
                particles[i].AttachTo(null, false);
                return particles[i];
            }
        }

        // Reached when every effect is active or the pool is empty; the caller gets null after the
        // report.
        string warningMessage = $"{particles.Count} 카운트를 초과 하였습니다";
        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown,
                                                                   warningMessage,
                                                                   1);

        return null;
    }

    /// <summary>
    /// 발급된 파티클 정리해주기
    /// </summary>
    public void ReleaseAll()
    {
        if(0 != particles.Count)
        {
            for (int i = 0; i < particles.Count; ++i)
            {
                particles[i].Despawn();
                // Each slot is nulled after `Despawn`, before the whole list is cleared.
                particles[i] = null;
            }
            particles.Clear();
        }
    }
}
