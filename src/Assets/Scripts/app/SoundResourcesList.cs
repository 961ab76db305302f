/*
 * Maps each sound type to one sound resource object, held in a static table. Callers go through
 * get. On its first call, get runs setup, which stamps every resource with its key's enum member
 * name as _accessName, and then sets the setuped flag. Later calls are plain dictionary lookups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using briteren.framework.sound;
using app.sound;

namespace app.sound
{
    public class SoundResourcesList
    {
        /// <summary>
        /// Every member has an entry in _dictionary, so get finds any declared value; a value cast
        /// from an undeclared number throws KeyNotFoundException.
        /// </summary>
        public enum Type
        {
            決定,
            キャンセル,
            戻る,
            ダイアログ,
            メニュー切り替え,
            メニュースライドイン,
            メイン曲,
            トレジャー取得,
            サーチボタン,
            メールボタン,
            縮尺切り替え,
            トレジャー報酬入手時ジングル,
            タイトル用ジングル,
            ドロップ取得,
            ドロップ交換,
            報酬獲得,
            レインボードロップ取得,
            スタンプ押す,
            モンスター出現,
            QR読み込み成功,
            QR読み込み失敗,
        }

        /// <summary>
        /// Several keys share one path, such as キャンセル, 戻る and QR読み込み失敗, but each entry is its own
        /// object, so each keeps its own _accessName.
        /// </summary>
        public static Dictionary<Type, SoundResource> _dictionary = new Dictionary<Type, SoundResource>()
        {
            { Type.決定, new SystemReousce("Se/se_menu_change", false) },
            { Type.キャンセル, new SystemReousce("Se/se_cancel", false) },
            { Type.戻る, new SystemReousce("Se/se_cancel", false) },
            { Type.ダイアログ, new SystemReousce("Se/se_window_popup", false) },
            { Type.メニュー切り替え, new SystemReousce("Se/se_decision", false) },
            { Type.メニュースライドイン, new SystemReousce("Se/se_window_popup", false) },

            { Type.タイトル用ジングル, new BgmReousce("Se/jingle_title", true) },
            { Type.トレジャー報酬入手時ジングル, new BgmReousce("Se/jingle_dungeon_unlock", true) },
            
            { Type.トレジャー取得, new SeReousce("Se/se_treasure_get", false)},
            { Type.サーチボタン, new SeReousce("Se/se_search", false)},
            { Type.メールボタン, new SeReousce("Se/se_menu_change", false)},
            { Type.縮尺切り替え, new SeReousce("Se/se_zoom_change", false)},
            { Type.ドロップ取得, new SeReousce("Se/se_drop_erase", false)},
            { Type.ドロップ交換, new SeReousce("Se/se_exchange", false)},
            { Type.報酬獲得, new SeReousce("Se/se_key_get", false)},
            { Type.レインボードロップ取得, new SeReousce("Se/se_rainbowdrop_get", false)},
            { Type.スタンプ押す, new SeReousce("Se/se_attach_panel", false)},
            { Type.モンスター出現, new SeReousce("Se/se_monster_appear", false)},
            { Type.QR読み込み成功, new SeReousce("Se/se_key_get", false)},
            { Type.QR読み込み失敗, new SeReousce("Se/se_cancel", false)},

            { Type.メイン曲, new BgmReousce("Bgm/bgm_main_b", true) },
            
        };
        private static bool setuped = false;

        public static void setup()
        {
            if (setuped)
            {
                return;
            }

            // ToString on an enum value gives the member name, so the resource under Type.決定 gets
            // the _accessName 決定.
            foreach (var pare in _dictionary)
            {
                pare.Value._accessName = pare.Key.ToString();
            }
        }

        public static SoundResource get(Type type)
        {
            if (!setuped)
            {
                setup();
                // The flag is set here, after setup returns, so the renaming pass runs once, on
                // the first get.
                setuped = true;
            }
            return _dictionary[type];
        }
    }
}
