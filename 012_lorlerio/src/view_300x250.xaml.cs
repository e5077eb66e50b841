/*
 * Presents a consent prompt and stores the user's agree or disagree choice on Consent.shared. Its
 * text comes from a culture-specific dictionary that the dict property loads once. The constructor
 * merges that dictionary into Resources before InitializeComponent so that lookups from the markup
 * succeed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace lorlerio {

using util;
partial class view_300x250 : UserControl {
    /// <summary>
    /// Holds the resolved dictionary after the first dict read, so the culture lookup, fallback and
    /// failure logging run once per instance.
    /// </summary>
    ResourceDictionary _dict;
    public view_300x250() {
        Resources.MergedDictionaries.Add(dict);
        InitializeComponent(); }
    // The buttons record the user's answer, which the peer waits for.
    void peer_btn_click(object sender, RoutedEventArgs e) {
        Consent.shared.choice = Consent.CHOICE.AGREE; }
    void not_peer_btn_click(object sender, RoutedEventArgs e) {
        Consent.shared.choice = Consent.CHOICE.DISAGREE; }
    static ResourceDictionary get_dict(string culture) {
        try {
            // A culture of "de-DE" yields "/lorlerio;component/res/strings.de-DE.xaml". A missing
            // file makes the Source setter throw, which the catch below turns into null.
            string path = "/lorlerio;component/res/strings."+culture+".xaml";
            return new ResourceDictionary {Source = new Uri(path,
		UriKind.RelativeOrAbsolute)}; }
        catch {}
        return null; }
    static ResourceDictionary get_manual_dict(){ // in case xaml file load fails
        return new ResourceDictionary {
            {"welcome_to", "Welcome To"},
            {"disclaimer_pre", "Your use of"},
            {"disclaimer_post", "is free of charge in exchange for safely sharing some of your device's idle resources for the benefit of others."}, 
            {"tos_pre", "Please see our"},
            {"tos", "Terms of service"},
            {"tos_post", "for further information."},
            {"peer_desc", "Use my idle resources"},
            {"peer_desc_bw", "Use my bandwidth"},
            {"not_peer_desc", "Don't use my resources"},
            {"not_peer_desc_bw", "Don't use my bandwidth"},
            {"ads", "ADS"},
            {"no_ads", "No ADS"},
            {"donate", "Donate"},
            {"no_donate", "No Donate"},
            {"free", "Free"},
            {"premium", "Premium"},
            {"i_agree", "I Agree"},
            {"not_agree", "I Don't Agree"},
            {"i_disagree", "I Disagree"},
            {"limited", "Limited"},
            {"subscription", "Subscription"},
            {"buy", "Buy"},
        	}; }
    public ResourceDictionary dict {
	get { if (_dict!=null) return _dict;
	    // A non-null conf.txt_culture overrides the thread's culture name, such as "en-GB".
	    string culture = conf.txt_culture
		??System.Threading.Thread.CurrentThread.CurrentCulture.ToString();
	    var dict = get_dict(culture);
	    if (dict==null)
	    {
		if (culture=="pt-BR") culture = "pt-PT";
		else if (culture.StartsWith("es-")) culture = "es-ES";
		else if (culture.StartsWith("zh-")) culture = "zh-CN";
		// If the remapped culture also fails, en-US is tried, so "zh-TW" is attempted as "zh-TW",
		// then "zh-CN", then "en-US".
		dict = get_dict(culture)??get_dict("en-US");
	    }
	    if (dict != null)
		return _dict = dict;
	    zerr.perr("load_lang_failed", new string[]{"info", culture});
	    // This fallback is built in code from fixed English strings, so the getter returns a
	    // dictionary even when every XAML load failed.
	    return _dict = get_manual_dict(); }}}}
