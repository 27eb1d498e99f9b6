/*
 * Picks this tile's sprite from the game's mode value: mode 1 uses sprites[1], mode 2 uses
 * sprites[2], and any other mode leaves the renderer's current sprite.
 */
using UnityEngine;

//内部绘制关卡
public class CBoardtile : MonoBehaviour
{
    //精灵图
    public Sprite[] sprites;
    private SpriteRenderer m_spRender;

	// Use this for initialization
    void Start()
    {
        m_spRender = GetComponent<SpriteRenderer>();
        if (CGameMain.Instance.modevelu == 1)
        {
            m_spRender.sprite = sprites[1];
        }else if(CGameMain.Instance.modevelu == 2)
        {
            m_spRender.sprite = sprites[2];
        }

    }
}
