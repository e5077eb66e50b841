/*
 * Shows a consent prompt whose text comes from a per-culture string dictionary, and stores the
 * user's agree or disagree choice on Consent.shared. The dict property picks and caches that
 * dictionary. The constructor merges it in before InitializeComponent so that the markup finds its
 * strings while loading.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace lorlerio {

using util;
partial class main_view : UserControl {
    ResourceDictionary _dict;
    public main_view() {
        Resources.MergedDictionaries.Add(dict);
        InitializeComponent(); }
    // The buttons record the user's answer, which the peer waits for.
    void peer_btn_click(object sender, RoutedEventArgs e) {
        Consent.shared.choice = Consent.CHOICE.AGREE; }
    void not_peer_btn_click(object sender, RoutedEventArgs e) {
        Consent.shared.choice = Consent.CHOICE.DISAGREE; }
    static ResourceDictionary get_dict(string culture) {
        // Setting Source loads the resource at once, so a culture with no matching file throws
        // here, and the catch turns that into null.
        try {
            // With a culture of "fr-FR" this gives "/lorlerio;component/res/strings.fr-FR.xaml".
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
	    {"buy", "Buy"},};
    }
    public ResourceDictionary dict {
	get { if (_dict!=null) return _dict;
	    string culture = conf.txt_culture
		??System.Threading.Thread.CurrentThread.CurrentCulture.ToString();
	    var dict = get_dict(culture);
	    if (dict==null)
	    {
		// Only these language families get a second variant, so "es-AR" becomes "es-ES". Any other
		// culture, such as "de-AT", is retried unchanged before en-US.
		if (culture=="pt-BR") culture = "pt-PT";
		else if (culture.StartsWith("es-")) culture = "es-ES";
		else if (culture.StartsWith("zh-")) culture = "zh-CN";
		dict = get_dict(culture)??get_dict("en-US");
	    }
	    if (dict != null)
		return _dict = dict;
	    // This is reached only when en-US also failed. The logged culture is the remapped one, and
	    // the built-in English strings are then cached like a loaded dictionary.
	    zerr.perr("load_lang_failed", new string[]{"info", culture});
	    return _dict = get_manual_dict(); }}}}
