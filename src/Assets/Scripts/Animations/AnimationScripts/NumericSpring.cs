using UnityEngine;

public class NumericSpring
{
    float value;
    float velocity;
    float target;
    float omega;
    float dampingRatio;
    float epsilon;

    public NumericSpring(float value, float frequency, float dampingRatio, float epsilon)
    {
        this.value = value;
        target = value;
        omega = 2 * Mathf.PI * frequency;
        this.dampingRatio = dampingRatio;
        this.epsilon = epsilon;
    }

    public void SetTargetValue(float target)
    {
        this.target = target;
    }

    // 阻尼弹簧向目标走一步（隐式欧拉），进入 epsilon 内即停在目标上
    public float DampingUpdate(float dt)
    {
        velocity = (velocity + dt * omega * omega * (target - value)) / (1 + 2 * dt * dampingRatio * omega + dt * dt * omega * omega);
        value += dt * velocity;
        if (Mathf.Abs(target - value) < epsilon && Mathf.Abs(velocity) < epsilon)
        {
            value = target;
            velocity = 0;
        }
        return value;
    }
}
