/*
 * Abstract base for an input-driven skill. It keeps an active flag, optional callbacks for
 * performing and discarding, and a cooldown read from the shared attributes registered for its
 * Type. Perform and Discard both invoke their callback and then deactivate through
 * OnActive(false), so subclass overrides of OnActive also see the deactivation.
 */
using System;
using UnityEngine;

public abstract class Skill {
    public delegate void Callback();

    public Callback onPerform;
    public Callback onDiscard;
    protected bool isActive;

    private readonly SkillAttributes attributes;

    protected Skill() {
        // Type is abstract and is called here through GetAttributes, so derived overrides must not
        // depend on fields set in their own constructors.
        attributes = GetAttributes<SkillAttributes>();
    }

    public abstract SkillTypes Type { get; }
    public bool IsActive { get { return isActive; } }
    /// <summary>
    /// Infinite when no attributes are registered for this Type.
    /// </summary>
    public float Cooldown { get { return attributes == null ? float.PositiveInfinity : attributes.cooldown; } }

    public abstract void Reset();
    public virtual void OnActive(bool isSkillActive) {
        isActive = isSkillActive;
    }

    protected virtual void Perform() {
        if (onPerform != null) {
            onPerform();
        }

        OnActive(false);
    }

    protected virtual void Discard() {
        if (onDiscard != null) {
            onDiscard();
        }

        OnActive(false);
    }

    public abstract void OnPress(bool isDown);
    public abstract void OnMove(Vector2 aCurrentPosition);

    protected T GetAttributes<T>() where T : SkillAttributes {
        // The cast throws InvalidCastException if the registered attributes are of another class.
        // A missing entry stays null.
        return (T) SkillManager.GetSkillAttributes(Type);
    }
}
