using UnityEngine;

public class StaticBeanBehavior : BeanBehavior
{
}
