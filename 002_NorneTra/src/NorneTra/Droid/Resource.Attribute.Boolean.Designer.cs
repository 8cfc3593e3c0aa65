#pragma warning disable 1591

namespace NorneTra.Droid {
    
    
    /// <summary>
    ///  Содержит константы ресурса, скомпилированные из ресурсов приложения.
    ///  Не должен редактироваться.
    /// </summary>
    public partial class Resource {
        /// <summary>
        ///  Attr cтруктуры
        /// </summary>
        public partial class Attribute {
            
            static Attribute() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Attribute() {
            }
        }
        
        /// <summary>
        ///  Bool cтруктуры
        /// </summary>
        public partial class Boolean {
            
            // aapt resource value: 0x7f050000
            public const int abc_action_bar_embed_tabs = 2131034112;
            
            // aapt resource value: 0x7f050001
            public const int abc_config_actionMenuItemAllCaps = 2131034113;
            
            // aapt resource value: 0x7f050002
            public const int config_materialPreferenceIconSpaceReserved = 2131034114;
            
            // aapt resource value: 0x7f050003
            public const int default_circle_indicator_centered = 2131034115;
            
            // aapt resource value: 0x7f050004
            public const int default_circle_indicator_snap = 2131034116;
            
            // aapt resource value: 0x7f050005
            public const int mtrl_btn_textappearance_all_caps = 2131034117;
            
            static Boolean() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Boolean() {
            }
        }
    }
}
#pragma warning restore 1591
