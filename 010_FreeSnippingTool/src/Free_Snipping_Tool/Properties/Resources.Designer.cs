namespace Free_Snipping_Tool.Properties;


[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
internal partial class Resources
{
    private static global::System.Resources.ResourceManager resourceMan;
    private static global::System.Globalization.CultureInfo resourceCulture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal Resources()
    {
    }

    private delegate global::System.Resources.ResourceManager ResourceManagerGetter();

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
        get
        {
            try
            {
                return ((ResourceManagerGetter)Module.Invoke.Invoke(1644))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Globalization.CultureInfo CultureGetter();

    private delegate void CultureSetter(global::System.Globalization.CultureInfo value);

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
        get
        {
            try
            {
                return ((CultureGetter)Module.Invoke.Invoke(1645))();
            }
            catch
            {
                throw;
            }
        }
        set
        {
            try
            {
                ((CultureSetter)Module.Invoke.Invoke(1646))(value);
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _106235_32Getter();

    internal static global::System.Drawing.Bitmap _106235_32
    {
        get
        {
            try
            {
                return ((_106235_32Getter)Module.Invoke.Invoke(1647))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _118639_32Getter();

    internal static global::System.Drawing.Bitmap _118639_32
    {
        get
        {
            try
            {
                return ((_118639_32Getter)Module.Invoke.Invoke(1648))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _118639_32__1_Getter();

    internal static global::System.Drawing.Bitmap _118639_32__1_
    {
        get
        {
            try
            {
                return ((_118639_32__1_Getter)Module.Invoke.Invoke(1649))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _1608387_24__2_Getter();

    internal static global::System.Drawing.Bitmap _1608387_24__2_
    {
        get
        {
            try
            {
                return ((_1608387_24__2_Getter)Module.Invoke.Invoke(1650))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _1608686_external_link_iconGetter();

    internal static global::System.Drawing.Bitmap _1608686_external_link_icon
    {
        get
        {
            try
            {
                return ((_1608686_external_link_iconGetter)Module.Invoke.Invoke(1651))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _1608686_external_link_icon__1_Getter();

    internal static global::System.Drawing.Bitmap _1608686_external_link_icon__1_
    {
        get
        {
            try
            {
                return ((_1608686_external_link_icon__1_Getter)Module.Invoke.Invoke(1652))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _1608823_24Getter();

    internal static global::System.Drawing.Bitmap _1608823_24
    {
        get
        {
            try
            {
                return ((_1608823_24Getter)Module.Invoke.Invoke(1653))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _172565_24Getter();

    internal static global::System.Drawing.Bitmap _172565_24
    {
        get
        {
            try
            {
                return ((_172565_24Getter)Module.Invoke.Invoke(1654))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _172616_24Getter();

    internal static global::System.Drawing.Bitmap _172616_24
    {
        get
        {
            try
            {
                return ((_172616_24Getter)Module.Invoke.Invoke(1655))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _186389_32Getter();

    internal static global::System.Drawing.Bitmap _186389_32
    {
        get
        {
            try
            {
                return ((_186389_32Getter)Module.Invoke.Invoke(1656))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _1892612_32Getter();

    internal static global::System.Drawing.Bitmap _1892612_32
    {
        get
        {
            try
            {
                return ((_1892612_32Getter)Module.Invoke.Invoke(1657))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _211614_down_b_arrow_iconGetter();

    internal static global::System.Drawing.Bitmap _211614_down_b_arrow_icon
    {
        get
        {
            try
            {
                return ((_211614_down_b_arrow_iconGetter)Module.Invoke.Invoke(1658))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _211732_24__1_Getter();

    internal static global::System.Drawing.Bitmap _211732_24__1_
    {
        get
        {
            try
            {
                return ((_211732_24__1_Getter)Module.Invoke.Invoke(1659))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _216497_24Getter();

    internal static global::System.Drawing.Bitmap _216497_24
    {
        get
        {
            try
            {
                return ((_216497_24Getter)Module.Invoke.Invoke(1660))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _2561414_copy_iconGetter();

    internal static global::System.Drawing.Bitmap _2561414_copy_icon
    {
        get
        {
            try
            {
                return ((_2561414_copy_iconGetter)Module.Invoke.Invoke(1661))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _2949854_24Getter();

    internal static global::System.Drawing.Bitmap _2949854_24
    {
        get
        {
            try
            {
                return ((_2949854_24Getter)Module.Invoke.Invoke(1662))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _2993679_brand_brands_logo_logos_opera_iconGetter();

    internal static global::System.Drawing.Bitmap _2993679_brand_brands_logo_logos_opera_icon
    {
        get
        {
            try
            {
                return ((_2993679_brand_brands_logo_logos_opera_iconGetter)Module.Invoke.Invoke(1663))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _2993692_brand_brands_firefox_logo_logos_iconGetter();

    internal static global::System.Drawing.Bitmap _2993692_brand_brands_firefox_logo_logos_icon
    {
        get
        {
            try
            {
                return ((_2993692_brand_brands_firefox_logo_logos_iconGetter)Module.Invoke.Invoke(1664))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _314992_32Getter();

    internal static global::System.Drawing.Bitmap _314992_32
    {
        get
        {
            try
            {
                return ((_314992_32Getter)Module.Invoke.Invoke(1665))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _315415_24Getter();

    internal static global::System.Drawing.Bitmap _315415_24
    {
        get
        {
            try
            {
                return ((_315415_24Getter)Module.Invoke.Invoke(1666))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _3162614_16Getter();

    internal static global::System.Drawing.Bitmap _3162614_16
    {
        get
        {
            try
            {
                return ((_3162614_16Getter)Module.Invoke.Invoke(1667))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _326521_arrow_down_drop_iconGetter();

    internal static global::System.Drawing.Bitmap _326521_arrow_down_drop_icon
    {
        get
        {
            try
            {
                return ((_326521_arrow_down_drop_iconGetter)Module.Invoke.Invoke(1668))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _3380375_24Getter();

    internal static global::System.Drawing.Bitmap _3380375_24
    {
        get
        {
            try
            {
                return ((_3380375_24Getter)Module.Invoke.Invoke(1669))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _352242_24Getter();

    internal static global::System.Drawing.Bitmap _352242_24
    {
        get
        {
            try
            {
                return ((_352242_24Getter)Module.Invoke.Invoke(1670))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _352242_24_recGetter();

    internal static global::System.Drawing.Bitmap _352242_24_rec
    {
        get
        {
            try
            {
                return ((_352242_24_recGetter)Module.Invoke.Invoke(1671))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _3688465_24Getter();

    internal static global::System.Drawing.Bitmap _3688465_24
    {
        get
        {
            try
            {
                return ((_3688465_24Getter)Module.Invoke.Invoke(1672))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _3688465_32Getter();

    internal static global::System.Drawing.Bitmap _3688465_32
    {
        get
        {
            try
            {
                return ((_3688465_32Getter)Module.Invoke.Invoke(1673))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _4418004_32__1_Getter();

    internal static global::System.Drawing.Bitmap _4418004_32__1_
    {
        get
        {
            try
            {
                return ((_4418004_32__1_Getter)Module.Invoke.Invoke(1674))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _6611299_32Getter();

    internal static global::System.Drawing.Bitmap _6611299_32
    {
        get
        {
            try
            {
                return ((_6611299_32Getter)Module.Invoke.Invoke(1675))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _6611299_32__1_Getter();

    internal static global::System.Drawing.Bitmap _6611299_32__1_
    {
        get
        {
            try
            {
                return ((_6611299_32__1_Getter)Module.Invoke.Invoke(1676))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _6611299_32__1_1Getter();

    internal static global::System.Drawing.Bitmap _6611299_32__1_1
    {
        get
        {
            try
            {
                return ((_6611299_32__1_1Getter)Module.Invoke.Invoke(1677))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _6611299_area_box_elements_interface_scroll_iconGetter();

    internal static global::System.Drawing.Bitmap _6611299_area_box_elements_interface_scroll_icon
    {
        get
        {
            try
            {
                return ((_6611299_area_box_elements_interface_scroll_iconGetter)Module.Invoke.Invoke(1678))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _763419_24Getter();

    internal static global::System.Drawing.Bitmap _763419_24
    {
        get
        {
            try
            {
                return ((_763419_24Getter)Module.Invoke.Invoke(1679))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _8726054_info_circle_iconGetter();

    internal static global::System.Drawing.Bitmap _8726054_info_circle_icon
    {
        get
        {
            try
            {
                return ((_8726054_info_circle_iconGetter)Module.Invoke.Invoke(1680))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap _8726054_info_circle_icon__1_Getter();

    internal static global::System.Drawing.Bitmap _8726054_info_circle_icon__1_
    {
        get
        {
            try
            {
                return ((_8726054_info_circle_icon__1_Getter)Module.Invoke.Invoke(1681))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap about_32Getter();

    internal static global::System.Drawing.Bitmap about_32
    {
        get
        {
            try
            {
                return ((about_32Getter)Module.Invoke.Invoke(1682))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap account_32Getter();

    internal static global::System.Drawing.Bitmap account_32
    {
        get
        {
            try
            {
                return ((account_32Getter)Module.Invoke.Invoke(1683))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap angryimg_1Getter();

    internal static global::System.Drawing.Bitmap angryimg_1
    {
        get
        {
            try
            {
                return ((angryimg_1Getter)Module.Invoke.Invoke(1684))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap angryimg_2Getter();

    internal static global::System.Drawing.Bitmap angryimg_2
    {
        get
        {
            try
            {
                return ((angryimg_2Getter)Module.Invoke.Invoke(1685))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap angryimg_3Getter();

    internal static global::System.Drawing.Bitmap angryimg_3
    {
        get
        {
            try
            {
                return ((angryimg_3Getter)Module.Invoke.Invoke(1686))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap angryimg_4Getter();

    internal static global::System.Drawing.Bitmap angryimg_4
    {
        get
        {
            try
            {
                return ((angryimg_4Getter)Module.Invoke.Invoke(1687))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap arrow_2Getter();

    internal static global::System.Drawing.Bitmap arrow_2
    {
        get
        {
            try
            {
                return ((arrow_2Getter)Module.Invoke.Invoke(1688))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap arrow_24Getter();

    internal static global::System.Drawing.Bitmap arrow_24
    {
        get
        {
            try
            {
                return ((arrow_24Getter)Module.Invoke.Invoke(1689))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap arrow_32Getter();

    internal static global::System.Drawing.Bitmap arrow_32
    {
        get
        {
            try
            {
                return ((arrow_32Getter)Module.Invoke.Invoke(1690))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap audio_offGetter();

    internal static global::System.Drawing.Bitmap audio_off
    {
        get
        {
            try
            {
                return ((audio_offGetter)Module.Invoke.Invoke(1691))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap audio_onGetter();

    internal static global::System.Drawing.Bitmap audio_on
    {
        get
        {
            try
            {
                return ((audio_onGetter)Module.Invoke.Invoke(1692))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap banssner2___CopyGetter();

    internal static global::System.Drawing.Bitmap banssner2___Copy
    {
        get
        {
            try
            {
                return ((banssner2___CopyGetter)Module.Invoke.Invoke(1693))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap brandico_2014_04_07_facebook_rect_16_0_000000_noneGetter();

    internal static global::System.Drawing.Bitmap brandico_2014_04_07_facebook_rect_16_0_000000_none
    {
        get
        {
            try
            {
                return ((brandico_2014_04_07_facebook_rect_16_0_000000_noneGetter)Module.Invoke.Invoke(1694))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap brandico_2014_04_07_linkedin_rect_16_0_000000_noneGetter();

    internal static global::System.Drawing.Bitmap brandico_2014_04_07_linkedin_rect_16_0_000000_none
    {
        get
        {
            try
            {
                return ((brandico_2014_04_07_linkedin_rect_16_0_000000_noneGetter)Module.Invoke.Invoke(1695))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap cam_onGetter();

    internal static global::System.Drawing.Bitmap cam_on
    {
        get
        {
            try
            {
                return ((cam_onGetter)Module.Invoke.Invoke(1696))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap camera_offGetter();

    internal static global::System.Drawing.Bitmap camera_off
    {
        get
        {
            try
            {
                return ((camera_offGetter)Module.Invoke.Invoke(1697))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap camera_onGetter();

    internal static global::System.Drawing.Bitmap camera_on
    {
        get
        {
            try
            {
                return ((camera_onGetter)Module.Invoke.Invoke(1698))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap circle_24Getter();

    internal static global::System.Drawing.Bitmap circle_24
    {
        get
        {
            try
            {
                return ((circle_24Getter)Module.Invoke.Invoke(1699))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap circle_24_2_24Getter();

    internal static global::System.Drawing.Bitmap circle_24_2_24
    {
        get
        {
            try
            {
                return ((circle_24_2_24Getter)Module.Invoke.Invoke(1700))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap circle_241Getter();

    internal static global::System.Drawing.Bitmap circle_241
    {
        get
        {
            try
            {
                return ((circle_241Getter)Module.Invoke.Invoke(1701))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap circle_32Getter();

    internal static global::System.Drawing.Bitmap circle_32
    {
        get
        {
            try
            {
                return ((circle_32Getter)Module.Invoke.Invoke(1702))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap clipart_32Getter();

    internal static global::System.Drawing.Bitmap clipart_32
    {
        get
        {
            try
            {
                return ((clipart_32Getter)Module.Invoke.Invoke(1703))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap close_circular_button_of_a_cross__1_Getter();

    internal static global::System.Drawing.Bitmap close_circular_button_of_a_cross__1_
    {
        get
        {
            try
            {
                return ((close_circular_button_of_a_cross__1_Getter)Module.Invoke.Invoke(1704))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap collage_32Getter();

    internal static global::System.Drawing.Bitmap collage_32
    {
        get
        {
            try
            {
                return ((collage_32Getter)Module.Invoke.Invoke(1705))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap collage_32_2Getter();

    internal static global::System.Drawing.Bitmap collage_32_2
    {
        get
        {
            try
            {
                return ((collage_32_2Getter)Module.Invoke.Invoke(1706))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap colorpicker_24Getter();

    internal static global::System.Drawing.Bitmap colorpicker_24
    {
        get
        {
            try
            {
                return ((colorpicker_24Getter)Module.Invoke.Invoke(1707))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap colorpicker_32Getter();

    internal static global::System.Drawing.Bitmap colorpicker_32
    {
        get
        {
            try
            {
                return ((colorpicker_32Getter)Module.Invoke.Invoke(1708))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap copyGetter();

    internal static global::System.Drawing.Bitmap copy
    {
        get
        {
            try
            {
                return ((copyGetter)Module.Invoke.Invoke(1709))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap copy_24Getter();

    internal static global::System.Drawing.Bitmap copy_24
    {
        get
        {
            try
            {
                return ((copy_24Getter)Module.Invoke.Invoke(1710))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap copy_32Getter();

    internal static global::System.Drawing.Bitmap copy_32
    {
        get
        {
            try
            {
                return ((copy_32Getter)Module.Invoke.Invoke(1711))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap copy1Getter();

    internal static global::System.Drawing.Bitmap copy1
    {
        get
        {
            try
            {
                return ((copy1Getter)Module.Invoke.Invoke(1712))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap copy2Getter();

    internal static global::System.Drawing.Bitmap copy2
    {
        get
        {
            try
            {
                return ((copy2Getter)Module.Invoke.Invoke(1713))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap dropGetter();

    internal static global::System.Drawing.Bitmap drop
    {
        get
        {
            try
            {
                return ((dropGetter)Module.Invoke.Invoke(1714))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap dropbox_24Getter();

    internal static global::System.Drawing.Bitmap dropbox_24
    {
        get
        {
            try
            {
                return ((dropbox_24Getter)Module.Invoke.Invoke(1715))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap dropletsGetter();

    internal static global::System.Drawing.Bitmap droplets
    {
        get
        {
            try
            {
                return ((dropletsGetter)Module.Invoke.Invoke(1716))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap edge_browser_logo_icon_152998Getter();

    internal static global::System.Drawing.Bitmap edge_browser_logo_icon_152998
    {
        get
        {
            try
            {
                return ((edge_browser_logo_icon_152998Getter)Module.Invoke.Invoke(1717))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap exit_full_screen_iconGetter();

    internal static global::System.Drawing.Bitmap exit_full_screen_icon
    {
        get
        {
            try
            {
                return ((exit_full_screen_iconGetter)Module.Invoke.Invoke(1718))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap expressions_32Getter();

    internal static global::System.Drawing.Bitmap expressions_32
    {
        get
        {
            try
            {
                return ((expressions_32Getter)Module.Invoke.Invoke(1719))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap fa_fa_external_link_altGetter();

    internal static global::System.Drawing.Bitmap fa_fa_external_link_alt
    {
        get
        {
            try
            {
                return ((fa_fa_external_link_altGetter)Module.Invoke.Invoke(1720))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap fa_fa_list_olGetter();

    internal static global::System.Drawing.Bitmap fa_fa_list_ol
    {
        get
        {
            try
            {
                return ((fa_fa_list_olGetter)Module.Invoke.Invoke(1721))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap facebookGetter();

    internal static global::System.Drawing.Bitmap facebook
    {
        get
        {
            try
            {
                return ((facebookGetter)Module.Invoke.Invoke(1722))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap fb_24Getter();

    internal static global::System.Drawing.Bitmap fb_24
    {
        get
        {
            try
            {
                return ((fb_24Getter)Module.Invoke.Invoke(1723))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap fb_32Getter();

    internal static global::System.Drawing.Bitmap fb_32
    {
        get
        {
            try
            {
                return ((fb_32Getter)Module.Invoke.Invoke(1724))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap feather_1_1_0_share_16_0_000000_noneGetter();

    internal static global::System.Drawing.Bitmap feather_1_1_0_share_16_0_000000_none
    {
        get
        {
            try
            {
                return ((feather_1_1_0_share_16_0_000000_noneGetter)Module.Invoke.Invoke(1725))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap feather_1_1_0_share_24_0_000000_noneGetter();

    internal static global::System.Drawing.Bitmap feather_1_1_0_share_24_0_000000_none
    {
        get
        {
            try
            {
                return ((feather_1_1_0_share_24_0_000000_noneGetter)Module.Invoke.Invoke(1726))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap flickr_24Getter();

    internal static global::System.Drawing.Bitmap flickr_24
    {
        get
        {
            try
            {
                return ((flickr_24Getter)Module.Invoke.Invoke(1727))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap floatingBottomGetter();

    internal static global::System.Drawing.Bitmap floatingBottom
    {
        get
        {
            try
            {
                return ((floatingBottomGetter)Module.Invoke.Invoke(1728))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap floatingBottom1Getter();

    internal static global::System.Drawing.Bitmap floatingBottom1
    {
        get
        {
            try
            {
                return ((floatingBottom1Getter)Module.Invoke.Invoke(1729))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap floatingRightGetter();

    internal static global::System.Drawing.Bitmap floatingRight
    {
        get
        {
            try
            {
                return ((floatingRightGetter)Module.Invoke.Invoke(1730))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap floatingRight1Getter();

    internal static global::System.Drawing.Bitmap floatingRight1
    {
        get
        {
            try
            {
                return ((floatingRight1Getter)Module.Invoke.Invoke(1731))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap floatingRight2Getter();

    internal static global::System.Drawing.Bitmap floatingRight2
    {
        get
        {
            try
            {
                return ((floatingRight2Getter)Module.Invoke.Invoke(1732))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap floatingRight3Getter();

    internal static global::System.Drawing.Bitmap floatingRight3
    {
        get
        {
            try
            {
                return ((floatingRight3Getter)Module.Invoke.Invoke(1733))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap font_awesome_4_7_0_google_plus_square_16_0_000000_noneGetter();

    internal static global::System.Drawing.Bitmap font_awesome_4_7_0_google_plus_square_16_0_000000_none
    {
        get
        {
            try
            {
                return ((font_awesome_4_7_0_google_plus_square_16_0_000000_noneGetter)Module.Invoke.Invoke(1734))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap font_awesome_4_7_0_pinterest_square_16_0_000000_noneGetter();

    internal static global::System.Drawing.Bitmap font_awesome_4_7_0_pinterest_square_16_0_000000_none
    {
        get
        {
            try
            {
                return ((font_awesome_4_7_0_pinterest_square_16_0_000000_noneGetter)Module.Invoke.Invoke(1735))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap ftp_24Getter();

    internal static global::System.Drawing.Bitmap ftp_24
    {
        get
        {
            try
            {
                return ((ftp_24Getter)Module.Invoke.Invoke(1736))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap gif_24Getter();

    internal static global::System.Drawing.Bitmap gif_24
    {
        get
        {
            try
            {
                return ((gif_24Getter)Module.Invoke.Invoke(1737))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap gif_24_2_24Getter();

    internal static global::System.Drawing.Bitmap gif_24_2_24
    {
        get
        {
            try
            {
                return ((gif_24_2_24Getter)Module.Invoke.Invoke(1738))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap gif_iconGetter();

    internal static global::System.Drawing.Bitmap gif_icon
    {
        get
        {
            try
            {
                return ((gif_iconGetter)Module.Invoke.Invoke(1739))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap googledrive_24Getter();

    internal static global::System.Drawing.Bitmap googledrive_24
    {
        get
        {
            try
            {
                return ((googledrive_24Getter)Module.Invoke.Invoke(1740))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap highlighter_24Getter();

    internal static global::System.Drawing.Bitmap highlighter_24
    {
        get
        {
            try
            {
                return ((highlighter_24Getter)Module.Invoke.Invoke(1741))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap highlighter_32Getter();

    internal static global::System.Drawing.Bitmap highlighter_32
    {
        get
        {
            try
            {
                return ((highlighter_32Getter)Module.Invoke.Invoke(1742))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap icomoon_free_2014_12_23_twitter2_16_0_000000_noneGetter();

    internal static global::System.Drawing.Bitmap icomoon_free_2014_12_23_twitter2_16_0_000000_none
    {
        get
        {
            try
            {
                return ((icomoon_free_2014_12_23_twitter2_16_0_000000_noneGetter)Module.Invoke.Invoke(1743))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_007___Record_2949722Getter();

    internal static global::System.Drawing.Bitmap iconfinder_007___Record_2949722
    {
        get
        {
            try
            {
                return ((iconfinder_007___Record_2949722Getter)Module.Invoke.Invoke(1744))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_008_002_windows_app_application_window_1282738Getter();

    internal static global::System.Drawing.Bitmap iconfinder_008_002_windows_app_application_window_1282738
    {
        get
        {
            try
            {
                return ((iconfinder_008_002_windows_app_application_window_1282738Getter)Module.Invoke.Invoke(1745))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_008_059_burger_menu_more_options_1282757Getter();

    internal static global::System.Drawing.Bitmap iconfinder_008_059_burger_menu_more_options_1282757
    {
        get
        {
            try
            {
                return ((iconfinder_008_059_burger_menu_more_options_1282757Getter)Module.Invoke.Invoke(1746))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_09_Expand_106235Getter();

    internal static global::System.Drawing.Bitmap iconfinder_09_Expand_106235
    {
        get
        {
            try
            {
                return ((iconfinder_09_Expand_106235Getter)Module.Invoke.Invoke(1747))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_1_61_2379273Getter();

    internal static global::System.Drawing.Bitmap iconfinder_1_61_2379273
    {
        get
        {
            try
            {
                return ((iconfinder_1_61_2379273Getter)Module.Invoke.Invoke(1748))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_150_Google_logo_logos_4373719Getter();

    internal static global::System.Drawing.Bitmap iconfinder_150_Google_logo_logos_4373719
    {
        get
        {
            try
            {
                return ((iconfinder_150_Google_logo_logos_4373719Getter)Module.Invoke.Invoke(1749))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_6___Cross_1815573Getter();

    internal static global::System.Drawing.Bitmap iconfinder_6___Cross_1815573
    {
        get
        {
            try
            {
                return ((iconfinder_6___Cross_1815573Getter)Module.Invoke.Invoke(1750))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_83_facebook_4202110Getter();

    internal static global::System.Drawing.Bitmap iconfinder_83_facebook_4202110
    {
        get
        {
            try
            {
                return ((iconfinder_83_facebook_4202110Getter)Module.Invoke.Invoke(1751))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_amazon_1217125Getter();

    internal static global::System.Drawing.Bitmap iconfinder_amazon_1217125
    {
        get
        {
            try
            {
                return ((iconfinder_amazon_1217125Getter)Module.Invoke.Invoke(1752))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_Asset_1140_3934630Getter();

    internal static global::System.Drawing.Bitmap iconfinder_Asset_1140_3934630
    {
        get
        {
            try
            {
                return ((iconfinder_Asset_1140_3934630Getter)Module.Invoke.Invoke(1753))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_blur_3592683Getter();

    internal static global::System.Drawing.Bitmap iconfinder_blur_3592683
    {
        get
        {
            try
            {
                return ((iconfinder_blur_3592683Getter)Module.Invoke.Invoke(1754))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_Cancel_1493282Getter();

    internal static global::System.Drawing.Bitmap iconfinder_Cancel_1493282
    {
        get
        {
            try
            {
                return ((iconfinder_Cancel_1493282Getter)Module.Invoke.Invoke(1755))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_circle_more_detail_glyph_763454__1_Getter();

    internal static global::System.Drawing.Bitmap iconfinder_circle_more_detail_glyph_763454__1_
    {
        get
        {
            try
            {
                return ((iconfinder_circle_more_detail_glyph_763454__1_Getter)Module.Invoke.Invoke(1756))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_document_file_paper_page_30_2850882Getter();

    internal static global::System.Drawing.Bitmap iconfinder_document_file_paper_page_30_2850882
    {
        get
        {
            try
            {
                return ((iconfinder_document_file_paper_page_30_2850882Getter)Module.Invoke.Invoke(1757))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_editor_crop_glyph_763371Getter();

    internal static global::System.Drawing.Bitmap iconfinder_editor_crop_glyph_763371
    {
        get
        {
            try
            {
                return ((iconfinder_editor_crop_glyph_763371Getter)Module.Invoke.Invoke(1758))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_fullscreen_expand_maximize_full_screen_3994367Getter();

    internal static global::System.Drawing.Bitmap iconfinder_fullscreen_expand_maximize_full_screen_3994367
    {
        get
        {
            try
            {
                return ((iconfinder_fullscreen_expand_maximize_full_screen_3994367Getter)Module.Invoke.Invoke(1759))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_gem_3688486__1_Getter();

    internal static global::System.Drawing.Bitmap iconfinder_gem_3688486__1_
    {
        get
        {
            try
            {
                return ((iconfinder_gem_3688486__1_Getter)Module.Invoke.Invoke(1760))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_gnome_fs_ftp_87668Getter();

    internal static global::System.Drawing.Bitmap iconfinder_gnome_fs_ftp_87668
    {
        get
        {
            try
            {
                return ((iconfinder_gnome_fs_ftp_87668Getter)Module.Invoke.Invoke(1761))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_Google_Chrome_1298719Getter();

    internal static global::System.Drawing.Bitmap iconfinder_Google_Chrome_1298719
    {
        get
        {
            try
            {
                return ((iconfinder_Google_Chrome_1298719Getter)Module.Invoke.Invoke(1762))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_ic_blur_linear_48px_352062Getter();

    internal static global::System.Drawing.Bitmap iconfinder_ic_blur_linear_48px_352062
    {
        get
        {
            try
            {
                return ((iconfinder_ic_blur_linear_48px_352062Getter)Module.Invoke.Invoke(1763))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_ic_blur_off_48px_352063Getter();

    internal static global::System.Drawing.Bitmap iconfinder_ic_blur_off_48px_352063
    {
        get
        {
            try
            {
                return ((iconfinder_ic_blur_off_48px_352063Getter)Module.Invoke.Invoke(1764))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_ic_blur_on_48px_352064__1_Getter();

    internal static global::System.Drawing.Bitmap iconfinder_ic_blur_on_48px_352064__1_
    {
        get
        {
            try
            {
                return ((iconfinder_ic_blur_on_48px_352064__1_Getter)Module.Invoke.Invoke(1765))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_ic_brightness_1_48px_352242Getter();

    internal static global::System.Drawing.Bitmap iconfinder_ic_brightness_1_48px_352242
    {
        get
        {
            try
            {
                return ((iconfinder_ic_brightness_1_48px_352242Getter)Module.Invoke.Invoke(1766))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_ic_pause_circle_fill_48px_352582Getter();

    internal static global::System.Drawing.Bitmap iconfinder_ic_pause_circle_fill_48px_352582
    {
        get
        {
            try
            {
                return ((iconfinder_ic_pause_circle_fill_48px_352582Getter)Module.Invoke.Invoke(1767))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_ic_pause_circle_fill_48px_352582_recGetter();

    internal static global::System.Drawing.Bitmap iconfinder_ic_pause_circle_fill_48px_352582_rec
    {
        get
        {
            try
            {
                return ((iconfinder_ic_pause_circle_fill_48px_352582_recGetter)Module.Invoke.Invoke(1768))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_ic_save_48px_3669255Getter();

    internal static global::System.Drawing.Bitmap iconfinder_ic_save_48px_3669255
    {
        get
        {
            try
            {
                return ((iconfinder_ic_save_48px_3669255Getter)Module.Invoke.Invoke(1769))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_icon_65_file_gif_315415Getter();

    internal static global::System.Drawing.Bitmap iconfinder_icon_65_file_gif_315415
    {
        get
        {
            try
            {
                return ((iconfinder_icon_65_file_gif_315415Getter)Module.Invoke.Invoke(1770))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_icon_record_211881Getter();

    internal static global::System.Drawing.Bitmap iconfinder_icon_record_211881
    {
        get
        {
            try
            {
                return ((iconfinder_icon_record_211881Getter)Module.Invoke.Invoke(1771))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_icon_social_facebook_outline_211901Getter();

    internal static global::System.Drawing.Bitmap iconfinder_icon_social_facebook_outline_211901
    {
        get
        {
            try
            {
                return ((iconfinder_icon_social_facebook_outline_211901Getter)Module.Invoke.Invoke(1772))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_iconoteka_history_b_s_3507760Getter();

    internal static global::System.Drawing.Bitmap iconfinder_iconoteka_history_b_s_3507760
    {
        get
        {
            try
            {
                return ((iconfinder_iconoteka_history_b_s_3507760Getter)Module.Invoke.Invoke(1773))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_Instagram_UI_gif_5343582Getter();

    internal static global::System.Drawing.Bitmap iconfinder_Instagram_UI_gif_5343582
    {
        get
        {
            try
            {
                return ((iconfinder_Instagram_UI_gif_5343582Getter)Module.Invoke.Invoke(1774))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_maximize_1954538Getter();

    internal static global::System.Drawing.Bitmap iconfinder_maximize_1954538
    {
        get
        {
            try
            {
                return ((iconfinder_maximize_1954538Getter)Module.Invoke.Invoke(1775))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_media_record_118789Getter();

    internal static global::System.Drawing.Bitmap iconfinder_media_record_118789
    {
        get
        {
            try
            {
                return ((iconfinder_media_record_118789Getter)Module.Invoke.Invoke(1776))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_Menu_1783485Getter();

    internal static global::System.Drawing.Bitmap iconfinder_Menu_1783485
    {
        get
        {
            try
            {
                return ((iconfinder_Menu_1783485Getter)Module.Invoke.Invoke(1777))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_minus_1303882Getter();

    internal static global::System.Drawing.Bitmap iconfinder_minus_1303882
    {
        get
        {
            try
            {
                return ((iconfinder_minus_1303882Getter)Module.Invoke.Invoke(1778))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_minus_1303882_recGetter();

    internal static global::System.Drawing.Bitmap iconfinder_minus_1303882_rec
    {
        get
        {
            try
            {
                return ((iconfinder_minus_1303882_recGetter)Module.Invoke.Invoke(1779))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_more_126574Getter();

    internal static global::System.Drawing.Bitmap iconfinder_more_126574
    {
        get
        {
            try
            {
                return ((iconfinder_more_126574Getter)Module.Invoke.Invoke(1780))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_move_134218Getter();

    internal static global::System.Drawing.Bitmap iconfinder_move_134218
    {
        get
        {
            try
            {
                return ((iconfinder_move_134218Getter)Module.Invoke.Invoke(1781))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_offer_bullet_2_45266Getter();

    internal static global::System.Drawing.Bitmap iconfinder_offer_bullet_2_45266
    {
        get
        {
            try
            {
                return ((iconfinder_offer_bullet_2_45266Getter)Module.Invoke.Invoke(1782))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_pattern_grid_35_2024158Getter();

    internal static global::System.Drawing.Bitmap iconfinder_pattern_grid_35_2024158
    {
        get
        {
            try
            {
                return ((iconfinder_pattern_grid_35_2024158Getter)Module.Invoke.Invoke(1783))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_Paul_36_2534340Getter();

    internal static global::System.Drawing.Bitmap iconfinder_Paul_36_2534340
    {
        get
        {
            try
            {
                return ((iconfinder_Paul_36_2534340Getter)Module.Invoke.Invoke(1784))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_Paul_36_2534340__2_Getter();

    internal static global::System.Drawing.Bitmap iconfinder_Paul_36_2534340__2_
    {
        get
        {
            try
            {
                return ((iconfinder_Paul_36_2534340__2_Getter)Module.Invoke.Invoke(1785))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_qr_code_2639895Getter();

    internal static global::System.Drawing.Bitmap iconfinder_qr_code_2639895
    {
        get
        {
            try
            {
                return ((iconfinder_qr_code_2639895Getter)Module.Invoke.Invoke(1786))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_resize_4418004Getter();

    internal static global::System.Drawing.Bitmap iconfinder_resize_4418004
    {
        get
        {
            try
            {
                return ((iconfinder_resize_4418004Getter)Module.Invoke.Invoke(1787))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_save_1608823Getter();

    internal static global::System.Drawing.Bitmap iconfinder_save_1608823
    {
        get
        {
            try
            {
                return ((iconfinder_save_1608823Getter)Module.Invoke.Invoke(1788))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_save_2639912Getter();

    internal static global::System.Drawing.Bitmap iconfinder_save_2639912
    {
        get
        {
            try
            {
                return ((iconfinder_save_2639912Getter)Module.Invoke.Invoke(1789))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_save_326688Getter();

    internal static global::System.Drawing.Bitmap iconfinder_save_326688
    {
        get
        {
            try
            {
                return ((iconfinder_save_326688Getter)Module.Invoke.Invoke(1790))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_save_326688__1_Getter();

    internal static global::System.Drawing.Bitmap iconfinder_save_326688__1_
    {
        get
        {
            try
            {
                return ((iconfinder_save_326688__1_Getter)Module.Invoke.Invoke(1791))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_scrollbar_4776001Getter();

    internal static global::System.Drawing.Bitmap iconfinder_scrollbar_4776001
    {
        get
        {
            try
            {
                return ((iconfinder_scrollbar_4776001Getter)Module.Invoke.Invoke(1792))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_Sed_04_2231944Getter();

    internal static global::System.Drawing.Bitmap iconfinder_Sed_04_2231944
    {
        get
        {
            try
            {
                return ((iconfinder_Sed_04_2231944Getter)Module.Invoke.Invoke(1793))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_simpline_35_2305625Getter();

    internal static global::System.Drawing.Bitmap iconfinder_simpline_35_2305625
    {
        get
        {
            try
            {
                return ((iconfinder_simpline_35_2305625Getter)Module.Invoke.Invoke(1794))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_simpline_35_2305625__1_Getter();

    internal static global::System.Drawing.Bitmap iconfinder_simpline_35_2305625__1_
    {
        get
        {
            try
            {
                return ((iconfinder_simpline_35_2305625__1_Getter)Module.Invoke.Invoke(1795))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_sticker_star_gif_4244323Getter();

    internal static global::System.Drawing.Bitmap iconfinder_sticker_star_gif_4244323
    {
        get
        {
            try
            {
                return ((iconfinder_sticker_star_gif_4244323Getter)Module.Invoke.Invoke(1796))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_stop_circle_1608387Getter();

    internal static global::System.Drawing.Bitmap iconfinder_stop_circle_1608387
    {
        get
        {
            try
            {
                return ((iconfinder_stop_circle_1608387Getter)Module.Invoke.Invoke(1797))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_stop_circle_1608387_recGetter();

    internal static global::System.Drawing.Bitmap iconfinder_stop_circle_1608387_rec
    {
        get
        {
            try
            {
                return ((iconfinder_stop_circle_1608387_recGetter)Module.Invoke.Invoke(1798))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_tick_216457Getter();

    internal static global::System.Drawing.Bitmap iconfinder_tick_216457
    {
        get
        {
            try
            {
                return ((iconfinder_tick_216457Getter)Module.Invoke.Invoke(1799))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_tick_216457__1_Getter();

    internal static global::System.Drawing.Bitmap iconfinder_tick_216457__1_
    {
        get
        {
            try
            {
                return ((iconfinder_tick_216457__1_Getter)Module.Invoke.Invoke(1800))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_Tick_Mark_1398911Getter();

    internal static global::System.Drawing.Bitmap iconfinder_Tick_Mark_1398911
    {
        get
        {
            try
            {
                return ((iconfinder_Tick_Mark_1398911Getter)Module.Invoke.Invoke(1801))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_Tick_Mark_Dark_1398912Getter();

    internal static global::System.Drawing.Bitmap iconfinder_Tick_Mark_Dark_1398912
    {
        get
        {
            try
            {
                return ((iconfinder_Tick_Mark_Dark_1398912Getter)Module.Invoke.Invoke(1802))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_times_216465Getter();

    internal static global::System.Drawing.Bitmap iconfinder_times_216465
    {
        get
        {
            try
            {
                return ((iconfinder_times_216465Getter)Module.Invoke.Invoke(1803))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap iconfinder_ui_15_5344412Getter();

    internal static global::System.Drawing.Bitmap iconfinder_ui_15_5344412
    {
        get
        {
            try
            {
                return ((iconfinder_ui_15_5344412Getter)Module.Invoke.Invoke(1804))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap icons8_general_ocr_32__2_Getter();

    internal static global::System.Drawing.Bitmap icons8_general_ocr_32__2_
    {
        get
        {
            try
            {
                return ((icons8_general_ocr_32__2_Getter)Module.Invoke.Invoke(1805))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap icoonGetter();

    internal static global::System.Drawing.Bitmap icoon
    {
        get
        {
            try
            {
                return ((icoonGetter)Module.Invoke.Invoke(1806))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_184_FormRectangleBorder_183523Getter();

    internal static global::System.Drawing.Bitmap if_184_FormRectangleBorder_183523
    {
        get
        {
            try
            {
                return ((if_184_FormRectangleBorder_183523Getter)Module.Invoke.Invoke(1807))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_184_FormRectangleBorder_183523___CopyGetter();

    internal static global::System.Drawing.Bitmap if_184_FormRectangleBorder_183523___Copy
    {
        get
        {
            try
            {
                return ((if_184_FormRectangleBorder_183523___CopyGetter)Module.Invoke.Invoke(1808))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_184_FormRectangleBorder_1835231Getter();

    internal static global::System.Drawing.Bitmap if_184_FormRectangleBorder_1835231
    {
        get
        {
            try
            {
                return ((if_184_FormRectangleBorder_1835231Getter)Module.Invoke.Invoke(1809))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_App_Tile_Programs_List_Presentation_Items_Big_1654348Getter();

    internal static global::System.Drawing.Bitmap if_App_Tile_Programs_List_Presentation_Items_Big_1654348
    {
        get
        {
            try
            {
                return ((if_App_Tile_Programs_List_Presentation_Items_Big_1654348Getter)Module.Invoke.Invoke(1810))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_arrow_undo_84373Getter();

    internal static global::System.Drawing.Bitmap if_arrow_undo_84373
    {
        get
        {
            try
            {
                return ((if_arrow_undo_84373Getter)Module.Invoke.Invoke(1811))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_button_shape_line_352900Getter();

    internal static global::System.Drawing.Bitmap if_button_shape_line_352900
    {
        get
        {
            try
            {
                return ((if_button_shape_line_352900Getter)Module.Invoke.Invoke(1812))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_button_shape_oval_352899Getter();

    internal static global::System.Drawing.Bitmap if_button_shape_oval_352899
    {
        get
        {
            try
            {
                return ((if_button_shape_oval_352899Getter)Module.Invoke.Invoke(1813))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_button_shape_rectangle_352896Getter();

    internal static global::System.Drawing.Bitmap if_button_shape_rectangle_352896
    {
        get
        {
            try
            {
                return ((if_button_shape_rectangle_352896Getter)Module.Invoke.Invoke(1814))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_Clock_99230Getter();

    internal static global::System.Drawing.Bitmap if_Clock_99230
    {
        get
        {
            try
            {
                return ((if_Clock_99230Getter)Module.Invoke.Invoke(1815))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_Close_Square_53008Getter();

    internal static global::System.Drawing.Bitmap if_Close_Square_53008
    {
        get
        {
            try
            {
                return ((if_Close_Square_53008Getter)Module.Invoke.Invoke(1816))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_cross_1894663Getter();

    internal static global::System.Drawing.Bitmap if_cross_1894663
    {
        get
        {
            try
            {
                return ((if_cross_1894663Getter)Module.Invoke.Invoke(1817))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_cross_1894663_recGetter();

    internal static global::System.Drawing.Bitmap if_cross_1894663_rec
    {
        get
        {
            try
            {
                return ((if_cross_1894663_recGetter)Module.Invoke.Invoke(1818))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_cursor_309088Getter();

    internal static global::System.Drawing.Bitmap if_cursor_309088
    {
        get
        {
            try
            {
                return ((if_cursor_309088Getter)Module.Invoke.Invoke(1819))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_edit_copy_118918Getter();

    internal static global::System.Drawing.Bitmap if_edit_copy_118918
    {
        get
        {
            try
            {
                return ((if_edit_copy_118918Getter)Module.Invoke.Invoke(1820))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_f_shapes_128_308001Getter();

    internal static global::System.Drawing.Bitmap if_f_shapes_128_308001
    {
        get
        {
            try
            {
                return ((if_f_shapes_128_308001Getter)Module.Invoke.Invoke(1821))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_folder_118926Getter();

    internal static global::System.Drawing.Bitmap if_folder_118926
    {
        get
        {
            try
            {
                return ((if_folder_118926Getter)Module.Invoke.Invoke(1822))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_gear_tools_settings_532767Getter();

    internal static global::System.Drawing.Bitmap if_gear_tools_settings_532767
    {
        get
        {
            try
            {
                return ((if_gear_tools_settings_532767Getter)Module.Invoke.Invoke(1823))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_highlighter_84640Getter();

    internal static global::System.Drawing.Bitmap if_highlighter_84640
    {
        get
        {
            try
            {
                return ((if_highlighter_84640Getter)Module.Invoke.Invoke(1824))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_highlighter_93082Getter();

    internal static global::System.Drawing.Bitmap if_highlighter_93082
    {
        get
        {
            try
            {
                return ((if_highlighter_93082Getter)Module.Invoke.Invoke(1825))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_ic_close_48px_352270Getter();

    internal static global::System.Drawing.Bitmap if_ic_close_48px_352270
    {
        get
        {
            try
            {
                return ((if_ic_close_48px_352270Getter)Module.Invoke.Invoke(1826))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_icon_ios7_circle_outline_211717Getter();

    internal static global::System.Drawing.Bitmap if_icon_ios7_circle_outline_211717
    {
        get
        {
            try
            {
                return ((if_icon_ios7_circle_outline_211717Getter)Module.Invoke.Invoke(1827))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_icon_ios7_cloud_upload_outline_211722Getter();

    internal static global::System.Drawing.Bitmap if_icon_ios7_cloud_upload_outline_211722
    {
        get
        {
            try
            {
                return ((if_icon_ios7_cloud_upload_outline_211722Getter)Module.Invoke.Invoke(1828))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_icon_ios7_copy_outline_211732Getter();

    internal static global::System.Drawing.Bitmap if_icon_ios7_copy_outline_211732
    {
        get
        {
            try
            {
                return ((if_icon_ios7_copy_outline_211732Getter)Module.Invoke.Invoke(1829))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_icon_ios7_gear_outline_211750__1_Getter();

    internal static global::System.Drawing.Bitmap if_icon_ios7_gear_outline_211750__1_
    {
        get
        {
            try
            {
                return ((if_icon_ios7_gear_outline_211750__1_Getter)Module.Invoke.Invoke(1830))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_icon_ios7_gear_outline_211750__2_Getter();

    internal static global::System.Drawing.Bitmap if_icon_ios7_gear_outline_211750__2_
    {
        get
        {
            try
            {
                return ((if_icon_ios7_gear_outline_211750__2_Getter)Module.Invoke.Invoke(1831))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_icon_ios7_redo_211811Getter();

    internal static global::System.Drawing.Bitmap if_icon_ios7_redo_211811
    {
        get
        {
            try
            {
                return ((if_icon_ios7_redo_211811Getter)Module.Invoke.Invoke(1832))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_icon_ios7_undo_211838Getter();

    internal static global::System.Drawing.Bitmap if_icon_ios7_undo_211838
    {
        get
        {
            try
            {
                return ((if_icon_ios7_undo_211838Getter)Module.Invoke.Invoke(1833))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_links3_216497Getter();

    internal static global::System.Drawing.Bitmap if_links3_216497
    {
        get
        {
            try
            {
                return ((if_links3_216497Getter)Module.Invoke.Invoke(1834))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_Marker_notepad_1154372Getter();

    internal static global::System.Drawing.Bitmap if_Marker_notepad_1154372
    {
        get
        {
            try
            {
                return ((if_Marker_notepad_1154372Getter)Module.Invoke.Invoke(1835))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_minus_214643Getter();

    internal static global::System.Drawing.Bitmap if_minus_214643
    {
        get
        {
            try
            {
                return ((if_minus_214643Getter)Module.Invoke.Invoke(1836))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_miscellaneous_43_809460Getter();

    internal static global::System.Drawing.Bitmap if_miscellaneous_43_809460
    {
        get
        {
            try
            {
                return ((if_miscellaneous_43_809460Getter)Module.Invoke.Invoke(1837))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_OneDrive_367635Getter();

    internal static global::System.Drawing.Bitmap if_OneDrive_367635
    {
        get
        {
            try
            {
                return ((if_OneDrive_367635Getter)Module.Invoke.Invoke(1838))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_Pen_72902Getter();

    internal static global::System.Drawing.Bitmap if_Pen_72902
    {
        get
        {
            try
            {
                return ((if_Pen_72902Getter)Module.Invoke.Invoke(1839))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_pen_84825Getter();

    internal static global::System.Drawing.Bitmap if_pen_84825
    {
        get
        {
            try
            {
                return ((if_pen_84825Getter)Module.Invoke.Invoke(1840))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_Save_99319Getter();

    internal static global::System.Drawing.Bitmap if_Save_99319
    {
        get
        {
            try
            {
                return ((if_Save_99319Getter)Module.Invoke.Invoke(1841))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_share_1954537Getter();

    internal static global::System.Drawing.Bitmap if_share_1954537
    {
        get
        {
            try
            {
                return ((if_share_1954537Getter)Module.Invoke.Invoke(1842))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_stock_draw_rectangle_unfilled_21582Getter();

    internal static global::System.Drawing.Bitmap if_stock_draw_rectangle_unfilled_21582
    {
        get
        {
            try
            {
                return ((if_stock_draw_rectangle_unfilled_21582Getter)Module.Invoke.Invoke(1843))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap if_Tick_70436Getter();

    internal static global::System.Drawing.Bitmap if_Tick_70436
    {
        get
        {
            try
            {
                return ((if_Tick_70436Getter)Module.Invoke.Invoke(1844))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap imageshack_24Getter();

    internal static global::System.Drawing.Bitmap imageshack_24
    {
        get
        {
            try
            {
                return ((imageshack_24Getter)Module.Invoke.Invoke(1845))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap imageshack_241Getter();

    internal static global::System.Drawing.Bitmap imageshack_241
    {
        get
        {
            try
            {
                return ((imageshack_241Getter)Module.Invoke.Invoke(1846))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap imgbb_24Getter();

    internal static global::System.Drawing.Bitmap imgbb_24
    {
        get
        {
            try
            {
                return ((imgbb_24Getter)Module.Invoke.Invoke(1847))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap imgurGetter();

    internal static global::System.Drawing.Bitmap imgur
    {
        get
        {
            try
            {
                return ((imgurGetter)Module.Invoke.Invoke(1848))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap import_32Getter();

    internal static global::System.Drawing.Bitmap import_32
    {
        get
        {
            try
            {
                return ((import_32Getter)Module.Invoke.Invoke(1849))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap import_boldGetter();

    internal static global::System.Drawing.Bitmap import_bold
    {
        get
        {
            try
            {
                return ((import_boldGetter)Module.Invoke.Invoke(1850))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap inschrGetter();

    internal static global::System.Drawing.Bitmap inschr
    {
        get
        {
            try
            {
                return ((inschrGetter)Module.Invoke.Invoke(1851))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap keyboard_32Getter();

    internal static global::System.Drawing.Bitmap keyboard_32
    {
        get
        {
            try
            {
                return ((keyboard_32Getter)Module.Invoke.Invoke(1852))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap line_24Getter();

    internal static global::System.Drawing.Bitmap line_24
    {
        get
        {
            try
            {
                return ((line_24Getter)Module.Invoke.Invoke(1853))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap line_32Getter();

    internal static global::System.Drawing.Bitmap line_32
    {
        get
        {
            try
            {
                return ((line_32Getter)Module.Invoke.Invoke(1854))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap line_size_1pxGetter();

    internal static global::System.Drawing.Bitmap line_size_1px
    {
        get
        {
            try
            {
                return ((line_size_1pxGetter)Module.Invoke.Invoke(1855))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap line_size_3pxGetter();

    internal static global::System.Drawing.Bitmap line_size_3px
    {
        get
        {
            try
            {
                return ((line_size_3pxGetter)Module.Invoke.Invoke(1856))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap line_size_5pxGetter();

    internal static global::System.Drawing.Bitmap line_size_5px
    {
        get
        {
            try
            {
                return ((line_size_5pxGetter)Module.Invoke.Invoke(1857))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap line_size_8pxGetter();

    internal static global::System.Drawing.Bitmap line_size_8px
    {
        get
        {
            try
            {
                return ((line_size_8pxGetter)Module.Invoke.Invoke(1858))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap line_widthGetter();

    internal static global::System.Drawing.Bitmap line_width
    {
        get
        {
            try
            {
                return ((line_widthGetter)Module.Invoke.Invoke(1859))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap line_width_2Getter();

    internal static global::System.Drawing.Bitmap line_width_2
    {
        get
        {
            try
            {
                return ((line_width_2Getter)Module.Invoke.Invoke(1860))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap loadingGetter();

    internal static global::System.Drawing.Bitmap loading
    {
        get
        {
            try
            {
                return ((loadingGetter)Module.Invoke.Invoke(1861))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap lock_red_24Getter();

    internal static global::System.Drawing.Bitmap lock_red_24
    {
        get
        {
            try
            {
                return ((lock_red_24Getter)Module.Invoke.Invoke(1862))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap lock_red_32Getter();

    internal static global::System.Drawing.Bitmap lock_red_32
    {
        get
        {
            try
            {
                return ((lock_red_32Getter)Module.Invoke.Invoke(1863))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap menu_iconGetter();

    internal static global::System.Drawing.Bitmap menu_icon
    {
        get
        {
            try
            {
                return ((menu_iconGetter)Module.Invoke.Invoke(1864))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap move_recGetter();

    internal static global::System.Drawing.Bitmap move_rec
    {
        get
        {
            try
            {
                return ((move_recGetter)Module.Invoke.Invoke(1865))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap number_32Getter();

    internal static global::System.Drawing.Bitmap number_32
    {
        get
        {
            try
            {
                return ((number_32Getter)Module.Invoke.Invoke(1866))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap ocr_32Getter();

    internal static global::System.Drawing.Bitmap ocr_32
    {
        get
        {
            try
            {
                return ((ocr_32Getter)Module.Invoke.Invoke(1867))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap ocr_321Getter();

    internal static global::System.Drawing.Bitmap ocr_321
    {
        get
        {
            try
            {
                return ((ocr_321Getter)Module.Invoke.Invoke(1868))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap options_24Getter();

    internal static global::System.Drawing.Bitmap options_24
    {
        get
        {
            try
            {
                return ((options_24Getter)Module.Invoke.Invoke(1869))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap options_32Getter();

    internal static global::System.Drawing.Bitmap options_32
    {
        get
        {
            try
            {
                return ((options_32Getter)Module.Invoke.Invoke(1870))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap options_321Getter();

    internal static global::System.Drawing.Bitmap options_321
    {
        get
        {
            try
            {
                return ((options_321Getter)Module.Invoke.Invoke(1871))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap patternGetter();

    internal static global::System.Drawing.Bitmap pattern
    {
        get
        {
            try
            {
                return ((patternGetter)Module.Invoke.Invoke(1872))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap pen_24Getter();

    internal static global::System.Drawing.Bitmap pen_24
    {
        get
        {
            try
            {
                return ((pen_24Getter)Module.Invoke.Invoke(1873))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap pen_32Getter();

    internal static global::System.Drawing.Bitmap pen_32
    {
        get
        {
            try
            {
                return ((pen_32Getter)Module.Invoke.Invoke(1874))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap printGetter();

    internal static global::System.Drawing.Bitmap print
    {
        get
        {
            try
            {
                return ((printGetter)Module.Invoke.Invoke(1875))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap pro_lockedGetter();

    internal static global::System.Drawing.Bitmap pro_locked
    {
        get
        {
            try
            {
                return ((pro_lockedGetter)Module.Invoke.Invoke(1876))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap pro_unlockedGetter();

    internal static global::System.Drawing.Bitmap pro_unlocked
    {
        get
        {
            try
            {
                return ((pro_unlockedGetter)Module.Invoke.Invoke(1877))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap qr_24Getter();

    internal static global::System.Drawing.Bitmap qr_24
    {
        get
        {
            try
            {
                return ((qr_24Getter)Module.Invoke.Invoke(1878))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap qr_32Getter();

    internal static global::System.Drawing.Bitmap qr_32
    {
        get
        {
            try
            {
                return ((qr_32Getter)Module.Invoke.Invoke(1879))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap qr_code__1_Getter();

    internal static global::System.Drawing.Bitmap qr_code__1_
    {
        get
        {
            try
            {
                return ((qr_code__1_Getter)Module.Invoke.Invoke(1880))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap rectangleGetter();

    internal static global::System.Drawing.Bitmap rectangle
    {
        get
        {
            try
            {
                return ((rectangleGetter)Module.Invoke.Invoke(1881))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap rectangle_2Getter();

    internal static global::System.Drawing.Bitmap rectangle_2
    {
        get
        {
            try
            {
                return ((rectangle_2Getter)Module.Invoke.Invoke(1882))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap rectangle_24Getter();

    internal static global::System.Drawing.Bitmap rectangle_24
    {
        get
        {
            try
            {
                return ((rectangle_24Getter)Module.Invoke.Invoke(1883))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap rectangle_24_2_24Getter();

    internal static global::System.Drawing.Bitmap rectangle_24_2_24
    {
        get
        {
            try
            {
                return ((rectangle_24_2_24Getter)Module.Invoke.Invoke(1884))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap rectangle_241Getter();

    internal static global::System.Drawing.Bitmap rectangle_241
    {
        get
        {
            try
            {
                return ((rectangle_241Getter)Module.Invoke.Invoke(1885))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap rectangle_32Getter();

    internal static global::System.Drawing.Bitmap rectangle_32
    {
        get
        {
            try
            {
                return ((rectangle_32Getter)Module.Invoke.Invoke(1886))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap redo_24Getter();

    internal static global::System.Drawing.Bitmap redo_24
    {
        get
        {
            try
            {
                return ((redo_24Getter)Module.Invoke.Invoke(1887))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap redo_32Getter();

    internal static global::System.Drawing.Bitmap redo_32
    {
        get
        {
            try
            {
                return ((redo_32Getter)Module.Invoke.Invoke(1888))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap resize_collageGetter();

    internal static global::System.Drawing.Bitmap resize_collage
    {
        get
        {
            try
            {
                return ((resize_collageGetter)Module.Invoke.Invoke(1889))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap resize_disabledGetter();

    internal static global::System.Drawing.Bitmap resize_disabled
    {
        get
        {
            try
            {
                return ((resize_disabledGetter)Module.Invoke.Invoke(1890))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap resize_enabledGetter();

    internal static global::System.Drawing.Bitmap resize_enabled
    {
        get
        {
            try
            {
                return ((resize_enabledGetter)Module.Invoke.Invoke(1891))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap rotateGetter();

    internal static global::System.Drawing.Bitmap rotate
    {
        get
        {
            try
            {
                return ((rotateGetter)Module.Invoke.Invoke(1892))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap s3_24Getter();

    internal static global::System.Drawing.Bitmap s3_24
    {
        get
        {
            try
            {
                return ((s3_24Getter)Module.Invoke.Invoke(1893))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap s3_32Getter();

    internal static global::System.Drawing.Bitmap s3_32
    {
        get
        {
            try
            {
                return ((s3_32Getter)Module.Invoke.Invoke(1894))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap saveGetter();

    internal static global::System.Drawing.Bitmap save
    {
        get
        {
            try
            {
                return ((saveGetter)Module.Invoke.Invoke(1895))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap series_black_24Getter();

    internal static global::System.Drawing.Bitmap series_black_24
    {
        get
        {
            try
            {
                return ((series_black_24Getter)Module.Invoke.Invoke(1896))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap series_black_32Getter();

    internal static global::System.Drawing.Bitmap series_black_32
    {
        get
        {
            try
            {
                return ((series_black_32Getter)Module.Invoke.Invoke(1897))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap shapesGetter();

    internal static global::System.Drawing.Bitmap shapes
    {
        get
        {
            try
            {
                return ((shapesGetter)Module.Invoke.Invoke(1898))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap shapes2Getter();

    internal static global::System.Drawing.Bitmap shapes2
    {
        get
        {
            try
            {
                return ((shapes2Getter)Module.Invoke.Invoke(1899))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap share_24Getter();

    internal static global::System.Drawing.Bitmap share_24
    {
        get
        {
            try
            {
                return ((share_24Getter)Module.Invoke.Invoke(1900))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap share_32Getter();

    internal static global::System.Drawing.Bitmap share_32
    {
        get
        {
            try
            {
                return ((share_32Getter)Module.Invoke.Invoke(1901))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap skyGetter();

    internal static global::System.Drawing.Bitmap sky
    {
        get
        {
            try
            {
                return ((skyGetter)Module.Invoke.Invoke(1902))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap small_btn_controlGetter();

    internal static global::System.Drawing.Bitmap small_btn_control
    {
        get
        {
            try
            {
                return ((small_btn_controlGetter)Module.Invoke.Invoke(1903))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap snip_32Getter();

    internal static global::System.Drawing.Bitmap snip_32
    {
        get
        {
            try
            {
                return ((snip_32Getter)Module.Invoke.Invoke(1904))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap snipping_tool_sale_offer_bg_4Getter();

    internal static global::System.Drawing.Bitmap snipping_tool_sale_offer_bg_4
    {
        get
        {
            try
            {
                return ((snipping_tool_sale_offer_bg_4Getter)Module.Invoke.Invoke(1905))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap snippingtool_32Getter();

    internal static global::System.Drawing.Bitmap snippingtool_32
    {
        get
        {
            try
            {
                return ((snippingtool_32Getter)Module.Invoke.Invoke(1906))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap snippingtool_64Getter();

    internal static global::System.Drawing.Bitmap snippingtool_64
    {
        get
        {
            try
            {
                return ((snippingtool_64Getter)Module.Invoke.Invoke(1907))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap snippingtool_copyGetter();

    internal static global::System.Drawing.Bitmap snippingtool_copy
    {
        get
        {
            try
            {
                return ((snippingtool_copyGetter)Module.Invoke.Invoke(1908))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap spinnerGetter();

    internal static global::System.Drawing.Bitmap spinner
    {
        get
        {
            try
            {
                return ((spinnerGetter)Module.Invoke.Invoke(1909))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap startupGetter();

    internal static global::System.Drawing.Bitmap startup
    {
        get
        {
            try
            {
                return ((startupGetter)Module.Invoke.Invoke(1910))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap strip_bg_horizontalGetter();

    internal static global::System.Drawing.Bitmap strip_bg_horizontal
    {
        get
        {
            try
            {
                return ((strip_bg_horizontalGetter)Module.Invoke.Invoke(1911))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap strip_bg_verticleGetter();

    internal static global::System.Drawing.Bitmap strip_bg_verticle
    {
        get
        {
            try
            {
                return ((strip_bg_verticleGetter)Module.Invoke.Invoke(1912))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap templ_1_2Getter();

    internal static global::System.Drawing.Bitmap templ_1_2
    {
        get
        {
            try
            {
                return ((templ_1_2Getter)Module.Invoke.Invoke(1913))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap templ_1_3Getter();

    internal static global::System.Drawing.Bitmap templ_1_3
    {
        get
        {
            try
            {
                return ((templ_1_3Getter)Module.Invoke.Invoke(1914))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap templ_2_1Getter();

    internal static global::System.Drawing.Bitmap templ_2_1
    {
        get
        {
            try
            {
                return ((templ_2_1Getter)Module.Invoke.Invoke(1915))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap templ_2_2Getter();

    internal static global::System.Drawing.Bitmap templ_2_2
    {
        get
        {
            try
            {
                return ((templ_2_2Getter)Module.Invoke.Invoke(1916))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap templ_3_1Getter();

    internal static global::System.Drawing.Bitmap templ_3_1
    {
        get
        {
            try
            {
                return ((templ_3_1Getter)Module.Invoke.Invoke(1917))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap templ_3_3Getter();

    internal static global::System.Drawing.Bitmap templ_3_3
    {
        get
        {
            try
            {
                return ((templ_3_3Getter)Module.Invoke.Invoke(1918))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap textGetter();

    internal static global::System.Drawing.Bitmap text
    {
        get
        {
            try
            {
                return ((textGetter)Module.Invoke.Invoke(1919))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap text_24Getter();

    internal static global::System.Drawing.Bitmap text_24
    {
        get
        {
            try
            {
                return ((text_24Getter)Module.Invoke.Invoke(1920))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap text_24_2_24Getter();

    internal static global::System.Drawing.Bitmap text_24_2_24
    {
        get
        {
            try
            {
                return ((text_24_2_24Getter)Module.Invoke.Invoke(1921))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap text_241Getter();

    internal static global::System.Drawing.Bitmap text_241
    {
        get
        {
            try
            {
                return ((text_241Getter)Module.Invoke.Invoke(1922))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap text_32Getter();

    internal static global::System.Drawing.Bitmap text_32
    {
        get
        {
            try
            {
                return ((text_32Getter)Module.Invoke.Invoke(1923))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap tiny_settingsGetter();

    internal static global::System.Drawing.Bitmap tiny_settings
    {
        get
        {
            try
            {
                return ((tiny_settingsGetter)Module.Invoke.Invoke(1924))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap tipGetter();

    internal static global::System.Drawing.Bitmap tip
    {
        get
        {
            try
            {
                return ((tipGetter)Module.Invoke.Invoke(1925))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap undo_24Getter();

    internal static global::System.Drawing.Bitmap undo_24
    {
        get
        {
            try
            {
                return ((undo_24Getter)Module.Invoke.Invoke(1926))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap undo_32Getter();

    internal static global::System.Drawing.Bitmap undo_32
    {
        get
        {
            try
            {
                return ((undo_32Getter)Module.Invoke.Invoke(1927))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap uploadGetter();

    internal static global::System.Drawing.Bitmap upload
    {
        get
        {
            try
            {
                return ((uploadGetter)Module.Invoke.Invoke(1928))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap upload_2Getter();

    internal static global::System.Drawing.Bitmap upload_2
    {
        get
        {
            try
            {
                return ((upload_2Getter)Module.Invoke.Invoke(1929))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap upload_24Getter();

    internal static global::System.Drawing.Bitmap upload_24
    {
        get
        {
            try
            {
                return ((upload_24Getter)Module.Invoke.Invoke(1930))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap upload_32Getter();

    internal static global::System.Drawing.Bitmap upload_32
    {
        get
        {
            try
            {
                return ((upload_32Getter)Module.Invoke.Invoke(1931))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap w_1Getter();

    internal static global::System.Drawing.Bitmap w_1
    {
        get
        {
            try
            {
                return ((w_1Getter)Module.Invoke.Invoke(1932))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap w_2Getter();

    internal static global::System.Drawing.Bitmap w_2
    {
        get
        {
            try
            {
                return ((w_2Getter)Module.Invoke.Invoke(1933))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap w_4Getter();

    internal static global::System.Drawing.Bitmap w_4
    {
        get
        {
            try
            {
                return ((w_4Getter)Module.Invoke.Invoke(1934))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap w_8Getter();

    internal static global::System.Drawing.Bitmap w_8
    {
        get
        {
            try
            {
                return ((w_8Getter)Module.Invoke.Invoke(1935))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap watermark_32Getter();

    internal static global::System.Drawing.Bitmap watermark_32
    {
        get
        {
            try
            {
                return ((watermark_32Getter)Module.Invoke.Invoke(1936))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap webrequest_24Getter();

    internal static global::System.Drawing.Bitmap webrequest_24
    {
        get
        {
            try
            {
                return ((webrequest_24Getter)Module.Invoke.Invoke(1937))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap WxHGetter();

    internal static global::System.Drawing.Bitmap WxH
    {
        get
        {
            try
            {
                return ((WxHGetter)Module.Invoke.Invoke(1938))();
            }
            catch
            {
                throw;
            }
        }
    }

    private delegate global::System.Drawing.Bitmap x_buttonGetter();

    internal static global::System.Drawing.Bitmap x_button
    {
        get
        {
            try
            {
                return ((x_buttonGetter)Module.Invoke.Invoke(1939))();
            }
            catch
            {
                throw;
            }
        }
    }
}
