/*
 * Rebuilds the monster views on the radar from the saved targets. The last ViewManager to run
 * Awake becomes the static instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using briteren.framework.util;
using app.data;

namespace app.scene.maingame.radar.target.monster
{
    /// <summary>
    /// レーダー上のモンスターを管理する
    /// </summary>
    public class ViewManager : target.ViewManager<View>
    {
        private static ViewManager _instance = null;
        public static ViewManager instance { get { return _instance; } }

        void Awake()
        {
            _instance = this;
        }

        /// <summary>
        /// 保存されているモンスターをレーダー上に配置しなおす
        /// </summary>
        /// <param name="appearEffect">出現演出をするか(新しいモンスターが出現した時)</param>
        public void restoreFromLocalSave(bool appearEffect)
        {
            // Existing views are cleared first, so repeated calls never duplicate monsters; on any
            // other scale type the radar stays empty.
            clear();

            // ドロップ、トレジャー探索画面でだけ配置する
            if (Radar.instance.radarScale.type != (int)ScaleType.DROP_TRESURE)
            {
                return;
            }

            foreach (var target in DataInterface.monsterTargets)
            {
                if (target == null || target.isGet)
                {
                    continue;
                }

                // One view is created per uncollected saved target and registered with the base
                // manager.
                management(View.create(gameObject).setup(target, appearEffect));
            }
        }
    }
}
