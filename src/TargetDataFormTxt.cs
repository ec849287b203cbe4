/*
 * Keeps the most recently awakened instance in the static _inst field and has no other behaviour.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 获取txt数据
/// </summary>
public class TargetDataFormTxt : MonoBehaviour
{
    public static TargetDataFormTxt _inst;

    public void Awake()
    {
        _inst = this;
    }

    private void Start()
    {

    }

    private void Update()
    {

    }
}
