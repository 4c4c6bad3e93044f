/*
 * Yield instruction that holds a coroutine until the given animator layer leaves the state
 * captured at construction or that state's normalizedTime reaches 1.
 */
using UnityEngine;

public class WaitForAnimation : CustomYieldInstruction
{
    Animator m_animator;
    int m_lastStateHash;
    int m_layerNo;

    public WaitForAnimation(Animator animator, int layerNo)
    {
        Init(animator, layerNo, animator.GetCurrentAnimatorStateInfo(layerNo).fullPathHash);
    }
    void Init(Animator animator, int layerNo, int hash)
    {
        m_layerNo = layerNo;
        m_animator = animator;
        m_lastStateHash = hash;
    }
    public override bool keepWaiting
    {
        get {
            var currentAnimatorState = m_animator.GetCurrentAnimatorStateInfo(m_layerNo);
            // At normalizedTime 0.4 in the same state this keeps waiting; 1.0 or a new state ends
            // it.
            return (
                currentAnimatorState.fullPathHash == m_lastStateHash &&
                currentAnimatorState.normalizedTime < 1
            );
        }
    }
}
