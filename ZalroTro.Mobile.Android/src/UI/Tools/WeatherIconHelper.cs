/*
 * Turns a forecast phrase into an Android drawable resource ID through four static lookups.
 * DayIcon and NightIcon return the plain icons, and DayColorIcon and NightColorIcon return the
 * coloured ones. Each lookup is a single switch on the exact phrase, with no shared state and no
 * required call order, so callers pick the method that matches the time of day and style they
 * want. A phrase that matches no case does not throw. It falls to each method's default, which is
 * the sunny icon for the day lookups and the plain night icon for the night lookups. The IDs come
 * from the generated Resource.Drawable class, so every drawable named here must exist in the
 * project or the file will not compile.
 */
namespace ZalroTro.Mobile.Android.UI.Tools
{
    /// <summary>
    /// Maps forecast phrases to drawable resource IDs for four icon sets: day, night, day in colour
    /// and night in colour. All four switches list the same phrases in the same groups. A phrase
    /// added to one method should be added to all four, or the others will show their fallback icon
    /// for it.
    /// </summary>
    public class WeatherIconHelper
    {
        /// <summary>
        ///     Obtiene el recurso drawable correspondiente al pronóstico recibido
        /// </summary>
        public static int DayIcon(string forecast)
        {
            // Matching is exact and case-sensitive, so "rain", or "Rain" with a trailing space,
            // matches no case. A null forecast does not throw; it reaches the default branch.
            switch (forecast)
            {
                // Clear and sunny phrases return the same drawable but are listed as two groups.
                case "Clear":
                case "Mostly Clear":
                    // A C# switch on a string tests each constant for equality, so the order of
                    // the groups never decides which one wins. Each phrase may appear in only one
                    // case label per switch; a second label with the same text is a compile error,
                    // which keeps each phrase in exactly one group.
                    return Resource.Drawable.soleado_dia_derecha;

                // "Hot" is treated as fair weather and returns the same drawable as "Sunny"; it
                // has no group or icon of its own.
                case "Sunny":
                case "Mostly Sunny":
                case "Hot":
                    return Resource.Drawable.soleado_dia_derecha;

                // Chance and likelihood wording moves a phrase out of its base group. For example,
                // "Rain" returns the rain icon, while "Rain Likely" and "Chance Rain" return the
                // cloud-and-sun icon listed here.
                case "Increasing Clouds":
                // "Decreasing Clouds" sits with "Increasing Clouds", so the direction of the cloud
                // trend does not change the icon. "Clearing" and "Becoming Sunny" go to the partly
                // cloudy group below instead.
                case "Decreasing Clouds":
                case "Becoming Cloudy":
                case "Mostly Cloudy":
                case "Cloudy":
                // From here on, this group holds only chance and likely wording for rain, showers
                // and drizzle. Their plain forms "Rain", "Rain Showers" and "Drizzle" are in the
                // rain group, so removing a phrase from here without adding it elsewhere sends it
                // to the sunny default.
                case "Chance Rain Showers":
                case "Rain Showers Likely":
                case "Slight Chance Rain":
                case "Chance Rain":
                case "Rain Likely":
                case "Slight Chance Drizzle":
                case "Chance Drizzle":
                case "Drizzle Likely":
                case "Slight Chance Rain Showers":
                    return Resource.Drawable.nubes_sol_derecha;

                // Phrases about skies clearing take the partly cloudy icon, not the sunny one.
                case "Clearing":
                case "Gradual Clearing":
                case "Clearing Late":
                case "Becoming Sunny":
                case "Partly Cloudy":
                case "Partly Sunny":
                    // "Partly Cloudy" and "Partly Sunny" return one shared drawable, so this
                    // lookup never shows whether sun or cloud is expected to dominate.
                    return Resource.Drawable.parcialmente_nublado_derecha;

                // Fog, haze, smoke, ash and freezing spray all share the mist icon.
                case "Patchy Fog":
                case "Dense Fog":
                case "Areas Fog":
                case "Fog":
                case "Haze":
                case "Patchy Haze":
                case "Areas Haze":
                case "Patchy Smoke":
                case "Areas Smoke":
                case "Smoke":
                case "Patchy Ash":
                case "Areas Ash":
                case "Volcanic Ash":
                // Ice fog and freezing fog are matched here as fog. Despite the freezing wording,
                // they never reach the sleet or freezing rain groups, because each phrase can
                // appear in only one case.
                case "Patchy Ice Fog":
                case "Areas Ice Fog":
                case "Ice Fog":
                case "Patchy Freezing Fog":
                case "Areas Freezing Fog":
                case "Freezing Fog":
                case "Freezing Spray":
                    return Resource.Drawable.neblina_dia_derecha;

                // "Freezing Rain" shows plain rain here. Its "Chance" and "Likely" forms fall in
                // the freezing rain group further down.
                case "Rain":
                case "Heavy Rain":
                case "Rain Showers":
                // "Water Spouts" is handled as rain, not as a storm, and returns
                // lluvia_dia_derecha.
                case "Water Spouts":
                // The slash phrases are matched whole. "Rain/Freezing Rain Likely" returns
                // lluvia_dia_derecha, but "Chance Rain/Freezing Rain" returns
                // lluvia_helada_derecha from the freezing rain group, so with this phrase the
                // "Likely" form keeps the rain icon and only the "Chance" forms move.
                case "Rain/Freezing Rain Likely":
                case "Rain/Freezing Rain":
                // Plain "Drizzle" shares the rain icon with "Heavy Rain", and its chance forms
                // return the cloud-and-sun drawable. Drizzle intensity is not shown apart from
                // rain.
                case "Drizzle":
                case "Freezing Rain":
                    return Resource.Drawable.lluvia_dia_derecha;

                // Blowing snow, dust and sand count as wind, not as snow.
                case "Windy":
                case "Blustery":
                case "Breezy":
                // "Blowing Snow" returns viento_dia_derecha, while plain "Snow" returns
                // nieve_derecha, so the word "Blowing" alone moves a phrase from snow to wind.
                case "Blowing Snow":
                case "Blowing Dust":
                case "Blowing Sand":
                    return Resource.Drawable.viento_dia_derecha;

                // "Blizzard" uses the storm icon, not the snow icon.
                case "Blizzard":
                // Unlike rain, thunderstorm chance wording stays in this group. "Chance
                // Thunderstorms" returns tormenta_dia_derecha, while "Chance Rain" returns
                // nubes_sol_derecha.
                case "Chance Thunderstorms":
                case "Thunderstorms Likely":
                case "Thunderstorms":
                // Only the abbreviated form "Severe Tstms" is matched. A phrase spelled as "Severe
                // Thunderstorms" matches no case and returns the sunny default.
                case "Severe Tstms":
                case "Isolated Thunderstorms":
                case "Showers And Thunderstorms":
                    return Resource.Drawable.tormenta_dia_derecha;

                // Only the phrases listed here get the snow icon. "Chance Snow Showers" and the
                // flurry chance phrases belong to the freezing rain group.
                case "Slight Chance Snow":
                // Snow keeps its chance forms. "Chance Snow" and "Slight Chance Snow" return
                // nieve_derecha, where the matching rain phrases return the cloud-and-sun icon.
                case "Chance Snow":
                case "Snow Likely":
                case "Snow":
                // For snow showers the likelihood word decides the group. "Snow Showers Likely"
                // stays here, while "Chance Snow Showers" and "Slight Chance Snow Showers" return
                // lluvia_helada_derecha.
                case "Snow Showers Likely":
                // "Flurries Likely" and "Flurries" return the snow icon, but "Chance Flurries" and
                // "Slight Chance Flurries" are in the freezing rain group.
                case "Flurries Likely":
                case "Flurries":
                case "Snow Showers":
                    return Resource.Drawable.nieve_derecha;

                // Mixed precipitation, frost, ice crystals and plain "Freezing Drizzle" share the
                // sleet icon. The "Chance" and "Likely" forms of freezing drizzle do not.
                case "Rain/Snow":
                // A slash phrase is one constant, not two words matched separately. "Rain/Snow"
                // never reaches the rain or snow group and always returns aguanieve_derecha.
                case "Slight Chance Rain/Snow":
                case "Chance Rain/Snow":
                case "Rain/Snow Likely":
                case "Slight Chance Rain/Sleet":
                case "Chance Rain/Sleet":
                case "Rain/Sleet Likely":
                case "Rain/Sleet":
                case "Slight Chance Snow/Sleet":
                case "Chance Snow/Sleet":
                case "Snow/Sleet Likely":
                case "Snow/Sleet":
                // The frost phrases carry no precipitation wording, yet they share the sleet
                // drawable with the mixed precipitation phrases.
                case "Patchy Frost":
                case "Areas Frost":
                case "Frost":
                case "Slight Chance Sleet":
                case "Chance Sleet":
                case "Sleet Likely":
                case "Sleet":
                case "Slight Chance Wintry Mix":
                case "Chance Wintry Mix":
                case "Wintry Mix Likely":
                case "Wintry Mix":
                case "Patchy Ice Crystals":
                case "Areas Ice Crystals":
                case "Ice Crystals":
                case "Freezing Drizzle":
                    return Resource.Drawable.aguanieve_derecha;

                // "Cold" has no icon of its own and shares the freezing rain icon.
                case "Cold":
                // Every phrase in this group except "Cold" has "Slight Chance", "Chance" or
                // "Likely" wording. Each of their base phrases sits in another group: "Freezing
                // Rain" and "Rain/Freezing Rain" in rain, "Flurries" and "Snow Showers" in snow,
                // and "Freezing Drizzle" in sleet.
                case "Slight Chance Freezing Rain":
                case "Slight Chance Flurries":
                case "Chance Flurries":
                case "Chance Snow Showers":
                case "Slight Chance Snow Showers":
                case "Chance Rain/Freezing Rain":
                case "Slight Chance Rain/Freezing Rain":
                case "Chance Freezing Rain":
                case "Freezing Rain Likely":
                case "Slight Chance Freezing Drizzle":
                case "Chance Freezing Drizzle":
                case "Freezing Drizzle Likely":
                    return Resource.Drawable.lluvia_helada_derecha;

                // Any unlisted phrase gets the sunny day icon. That includes combined phrases such
                // as "Rain Then Snow", an empty string and null.
                default:
                    // This fallback is the same ID as the "Clear" and "Sunny" result. A caller
                    // cannot tell an unknown phrase from a fair sky by the return value alone and
                    // must check the phrase itself.
                    return Resource.Drawable.soleado_dia_derecha;
            }
        }

        /// <summary>
        /// Night counterpart of DayIcon, with the same phrase groups and exact-match rules. Clear
        /// and sunny phrases both return the plain night icon.
        /// </summary>
        public static int NightIcon(string forecast)
        {
            // The case labels here must stay in step with DayIcon. Only the returned IDs differ,
            // and a null or unlisted phrase still reaches the default without throwing.
            switch (forecast)
            {
                case "Clear":
                case "Mostly Clear":
                    // The night lookup has no sun, so both clear groups return noche_derecha. This
                    // is also the default result, so at night an unknown phrase looks the same as
                    // a clear sky.
                    return Resource.Drawable.noche_derecha;

                case "Sunny":
                case "Mostly Sunny":
                case "Hot":
                    return Resource.Drawable.noche_derecha;

                case "Increasing Clouds":
                case "Decreasing Clouds":
                case "Becoming Cloudy":
                case "Mostly Cloudy":
                case "Cloudy":
                case "Chance Rain Showers":
                case "Rain Showers Likely":
                case "Slight Chance Rain":
                case "Chance Rain":
                case "Rain Likely":
                case "Slight Chance Drizzle":
                case "Chance Drizzle":
                case "Drizzle Likely":
                case "Slight Chance Rain Showers":
                    // Cloudy and chance-of-rain phrases return nubes_noche_derecha, the night
                    // counterpart of DayIcon's nubes_sol_derecha for the same group.
                    return Resource.Drawable.nubes_noche_derecha;

                case "Clearing":
                case "Gradual Clearing":
                case "Clearing Late":
                case "Becoming Sunny":
                case "Partly Cloudy":
                case "Partly Sunny":
                    // The clearing and partly sunny phrases keep their own night drawable and do
                    // not fall back to the plain night icon.
                    return Resource.Drawable.parcialmente_nublado_noche_derecha;

                case "Patchy Fog":
                case "Dense Fog":
                case "Areas Fog":
                case "Fog":
                case "Haze":
                case "Patchy Haze":
                case "Areas Haze":
                case "Patchy Smoke":
                case "Areas Smoke":
                case "Smoke":
                case "Patchy Ash":
                case "Areas Ash":
                case "Volcanic Ash":
                case "Patchy Ice Fog":
                case "Areas Ice Fog":
                case "Ice Fog":
                case "Patchy Freezing Fog":
                case "Areas Freezing Fog":
                case "Freezing Fog":
                case "Freezing Spray":
                    // The fog, haze, smoke, ash and freezing spray phrases share one night
                    // drawable, just as they share one by day.
                    return Resource.Drawable.neblina_noche_derecha;

                case "Rain":
                case "Heavy Rain":
                case "Rain Showers":
                case "Water Spouts":
                case "Rain/Freezing Rain Likely":
                case "Rain/Freezing Rain":
                case "Drizzle":
                case "Freezing Rain":
                    // "Freezing Rain" returns lluvia_noche_derecha here, as it returns the plain
                    // rain drawable in DayIcon.
                    return Resource.Drawable.lluvia_noche_derecha;

                case "Windy":
                case "Blustery":
                case "Breezy":
                case "Blowing Snow":
                case "Blowing Dust":
                case "Blowing Sand":
                    // As by day, blowing snow, dust and sand return the wind drawable rather than
                    // the snow one.
                    return Resource.Drawable.viento_noche_derecha;

                case "Blizzard":
                case "Chance Thunderstorms":
                case "Thunderstorms Likely":
                case "Thunderstorms":
                case "Severe Tstms":
                case "Isolated Thunderstorms":
                case "Showers And Thunderstorms":
                    // "Blizzard" and the chance and likely thunderstorm phrases all return
                    // tormenta_noche_derecha.
                    return Resource.Drawable.tormenta_noche_derecha;


                // This group and the mixed group below both return nieve_noche_derecha. Moving a
                // phrase between them changes nothing in NightIcon, but it does change DayIcon and
                // DayColorIcon, where the two groups return different drawables.
                case "Slight Chance Snow":
                case "Chance Snow":
                case "Snow Likely":
                case "Snow":
                case "Snow Showers Likely":
                case "Flurries Likely":
                case "Flurries":
                case "Snow Showers":
                    return Resource.Drawable.nieve_noche_derecha;

                // At night this mixed precipitation group returns the same drawable as the snow
                // group above.
                case "Rain/Snow":
                case "Slight Chance Rain/Snow":
                case "Chance Rain/Snow":
                case "Rain/Snow Likely":
                case "Slight Chance Rain/Sleet":
                case "Chance Rain/Sleet":
                case "Rain/Sleet Likely":
                case "Rain/Sleet":
                case "Slight Chance Snow/Sleet":
                case "Chance Snow/Sleet":
                case "Snow/Sleet Likely":
                case "Snow/Sleet":
                case "Patchy Frost":
                case "Areas Frost":
                case "Frost":
                case "Slight Chance Sleet":
                case "Chance Sleet":
                case "Sleet Likely":
                case "Sleet":
                case "Slight Chance Wintry Mix":
                case "Chance Wintry Mix":
                case "Wintry Mix Likely":
                case "Wintry Mix":
                case "Patchy Ice Crystals":
                case "Areas Ice Crystals":
                case "Ice Crystals":
                case "Freezing Drizzle":
                    return Resource.Drawable.nieve_noche_derecha;

                case "Cold":
                case "Slight Chance Freezing Rain":
                case "Slight Chance Flurries":
                case "Chance Flurries":
                case "Chance Snow Showers":
                case "Slight Chance Snow Showers":
                case "Chance Rain/Freezing Rain":
                case "Slight Chance Rain/Freezing Rain":
                case "Chance Freezing Rain":
                case "Freezing Rain Likely":
                case "Slight Chance Freezing Drizzle":
                case "Chance Freezing Drizzle":
                case "Freezing Drizzle Likely":
                    // The uncertain freezing phrases, plus "Cold", keep a separate night drawable
                    // instead of merging with snow.
                    return Resource.Drawable.lluvia_helada_noche_derecha;

                // Unlisted, empty or null forecasts show the plain night icon.
                default:
                    // This returns the same ID as the clear and sunny cases above.
                    return Resource.Drawable.noche_derecha;
            }
        }

        /// <summary>
        /// Coloured version of DayIcon. Each group returns the "_color" drawable of its day icon,
        /// with the same exact-match rules and the same sunny fallback.
        /// </summary>
        public static int DayColorIcon(string forecast)
        {
            // The case labels mirror DayIcon. A phrase added or moved in DayIcon must be changed
            // here too, or the plain and coloured icons will disagree for that phrase.
            switch (forecast)
            {
                case "Clear":
                case "Mostly Clear":
                    // As in DayIcon, both clear groups and the default return one drawable, here
                    // soleado_dia_derecha_color.
                    return Resource.Drawable.soleado_dia_derecha_color;

                case "Sunny":
                case "Mostly Sunny":
                case "Hot":
                    return Resource.Drawable.soleado_dia_derecha_color;

                case "Increasing Clouds":
                case "Decreasing Clouds":
                case "Becoming Cloudy":
                case "Mostly Cloudy":
                case "Cloudy":
                case "Chance Rain Showers":
                case "Rain Showers Likely":
                case "Slight Chance Rain":
                case "Chance Rain":
                case "Rain Likely":
                case "Slight Chance Drizzle":
                case "Chance Drizzle":
                case "Drizzle Likely":
                case "Slight Chance Rain Showers":
                    // For example, "Rain Likely" returns nubes_sol_derecha_color, while "Rain"
                    // further down returns lluvia_dia_derecha_color.
                    return Resource.Drawable.nubes_sol_derecha_color;

                case "Clearing":
                case "Gradual Clearing":
                case "Clearing Late":
                case "Becoming Sunny":
                case "Partly Cloudy":
                case "Partly Sunny":
                    // The clearing and partly sunny phrases share
                    // parcialmente_nublado_derecha_color.
                    return Resource.Drawable.parcialmente_nublado_derecha_color;

                case "Patchy Fog":
                case "Dense Fog":
                case "Areas Fog":
                case "Fog":
                case "Haze":
                case "Patchy Haze":
                case "Areas Haze":
                case "Patchy Smoke":
                case "Areas Smoke":
                case "Smoke":
                case "Patchy Ash":
                case "Areas Ash":
                case "Volcanic Ash":
                case "Patchy Ice Fog":
                case "Areas Ice Fog":
                case "Ice Fog":
                case "Patchy Freezing Fog":
                case "Areas Freezing Fog":
                case "Freezing Fog":
                case "Freezing Spray":
                    // The ice fog and freezing fog phrases return this fog drawable, not a
                    // freezing one.
                    return Resource.Drawable.neblina_dia_derecha_color;

                case "Rain":
                case "Heavy Rain":
                case "Rain Showers":
                case "Water Spouts":
                case "Rain/Freezing Rain Likely":
                case "Rain/Freezing Rain":
                case "Drizzle":
                case "Freezing Rain":
                    // "Freezing Rain" and "Rain/Freezing Rain Likely" return the coloured rain
                    // drawable here.
                    return Resource.Drawable.lluvia_dia_derecha_color;

                case "Windy":
                case "Blustery":
                case "Breezy":
                case "Blowing Snow":
                case "Blowing Dust":
                case "Blowing Sand":
                    // The blowing phrases return the coloured wind drawable, as in DayIcon.
                    return Resource.Drawable.viento_dia_derecha_color;

                case "Blizzard":
                case "Chance Thunderstorms":
                case "Thunderstorms Likely":
                case "Thunderstorms":
                case "Severe Tstms":
                case "Isolated Thunderstorms":
                case "Showers And Thunderstorms":
                    // "Blizzard" returns the coloured storm drawable, not the coloured snow one.
                    return Resource.Drawable.tormenta_dia_derecha_color;

                case "Slight Chance Snow":
                case "Chance Snow":
                case "Snow Likely":
                case "Snow":
                case "Snow Showers Likely":
                case "Flurries Likely":
                case "Flurries":
                case "Snow Showers":
                    // Only these eight phrases return nieve_derecha_color. The chance flurries and
                    // chance snow showers phrases fall in the freezing rain group.
                    return Resource.Drawable.nieve_derecha_color;

                case "Rain/Snow":
                case "Slight Chance Rain/Snow":
                case "Chance Rain/Snow":
                case "Rain/Snow Likely":
                case "Slight Chance Rain/Sleet":
                case "Chance Rain/Sleet":
                case "Rain/Sleet Likely":
                case "Rain/Sleet":
                case "Slight Chance Snow/Sleet":
                case "Chance Snow/Sleet":
                case "Snow/Sleet Likely":
                case "Snow/Sleet":
                case "Patchy Frost":
                case "Areas Frost":
                case "Frost":
                case "Slight Chance Sleet":
                case "Chance Sleet":
                case "Sleet Likely":
                case "Sleet":
                case "Slight Chance Wintry Mix":
                case "Chance Wintry Mix":
                case "Wintry Mix Likely":
                case "Wintry Mix":
                case "Patchy Ice Crystals":
                case "Areas Ice Crystals":
                case "Ice Crystals":
                case "Freezing Drizzle":
                    // Unlike the night lookups, the day lookups keep this group apart from snow.
                    // "Sleet" returns aguanieve_derecha_color, and "Snow" returns
                    // nieve_derecha_color.
                    return Resource.Drawable.aguanieve_derecha_color;

                case "Cold":
                case "Slight Chance Freezing Rain":
                case "Slight Chance Flurries":
                case "Chance Flurries":
                case "Chance Snow Showers":
                case "Slight Chance Snow Showers":
                case "Chance Rain/Freezing Rain":
                case "Slight Chance Rain/Freezing Rain":
                case "Chance Freezing Rain":
                case "Freezing Rain Likely":
                case "Slight Chance Freezing Drizzle":
                case "Chance Freezing Drizzle":
                case "Freezing Drizzle Likely":
                    // For example, "Freezing Drizzle Likely" returns lluvia_helada_derecha_color,
                    // while plain "Freezing Drizzle" returns aguanieve_derecha_color from the
                    // group above.
                    return Resource.Drawable.lluvia_helada_derecha_color;

                default:
                    // Unlisted, empty or null phrases get the same coloured sunny drawable as
                    // "Clear".
                    return Resource.Drawable.soleado_dia_derecha_color;
            }
        }

        /// <summary>
        /// Coloured version of NightIcon, with the same phrase groups and the same night fallback.
        /// </summary>
        public static int NightColorIcon(string forecast)
        {
            // The case labels mirror NightIcon and the other two methods. Each phrase list must
            // change in all four switches together.
            switch (forecast)
            {
                case "Clear":
                case "Mostly Clear":
                    // Both clear groups return noche_derecha_color, the same ID as the default at
                    // the end.
                    return Resource.Drawable.noche_derecha_color;

                case "Sunny":
                case "Mostly Sunny":
                case "Hot":
                    return Resource.Drawable.noche_derecha_color;

                case "Increasing Clouds":
                case "Decreasing Clouds":
                case "Becoming Cloudy":
                case "Mostly Cloudy":
                case "Cloudy":
                case "Chance Rain Showers":
                case "Rain Showers Likely":
                case "Slight Chance Rain":
                case "Chance Rain":
                case "Rain Likely":
                case "Slight Chance Drizzle":
                case "Chance Drizzle":
                case "Drizzle Likely":
                case "Slight Chance Rain Showers":
                    // Cloudy and chance-of-rain phrases return the coloured night cloud drawable.
                    return Resource.Drawable.nubes_noche_derecha_color;

                case "Clearing":
                case "Gradual Clearing":
                case "Clearing Late":
                case "Becoming Sunny":
                case "Partly Cloudy":
                case "Partly Sunny":
                    // The clearing phrases keep their own coloured night drawable instead of the
                    // plain night one.
                    return Resource.Drawable.parcialmente_nublado_noche_derecha_color;

                case "Patchy Fog":
                case "Dense Fog":
                case "Areas Fog":
                case "Fog":
                case "Haze":
                case "Patchy Haze":
                case "Areas Haze":
                case "Patchy Smoke":
                case "Areas Smoke":
                case "Smoke":
                case "Patchy Ash":
                case "Areas Ash":
                case "Volcanic Ash":
                case "Patchy Ice Fog":
                case "Areas Ice Fog":
                case "Ice Fog":
                case "Patchy Freezing Fog":
                case "Areas Freezing Fog":
                case "Freezing Fog":
                case "Freezing Spray":
                    // All twenty fog, haze, smoke, ash and freezing spray phrases return
                    // neblina_noche_derecha_color.
                    return Resource.Drawable.neblina_noche_derecha_color;

                case "Rain":
                case "Heavy Rain":
                case "Rain Showers":
                case "Water Spouts":
                case "Rain/Freezing Rain Likely":
                case "Rain/Freezing Rain":
                case "Drizzle":
                case "Freezing Rain":
                    // "Freezing Rain" returns the coloured night rain drawable, as in the other
                    // three methods.
                    return Resource.Drawable.lluvia_noche_derecha_color;

                case "Windy":
                case "Blustery":
                case "Breezy":
                case "Blowing Snow":
                case "Blowing Dust":
                case "Blowing Sand":
                    // The blowing phrases count as wind here too.
                    return Resource.Drawable.viento_noche_derecha_color;

                case "Blizzard":
                case "Chance Thunderstorms":
                case "Thunderstorms Likely":
                case "Thunderstorms":
                case "Severe Tstms":
                case "Isolated Thunderstorms":
                case "Showers And Thunderstorms":
                    return Resource.Drawable.tormenta_noche_derecha;

                case "Slight Chance Snow":
                case "Chance Snow":
                case "Snow Likely":
                case "Snow":
                case "Snow Showers Likely":
                case "Flurries Likely":
                case "Flurries":
                case "Snow Showers":
                    // Snow phrases return nieve_noche_derecha_color. The mixed group below returns
                    // the same ID, following NightIcon.
                    return Resource.Drawable.nieve_noche_derecha_color;

                case "Rain/Snow":
                case "Slight Chance Rain/Snow":
                case "Chance Rain/Snow":
                case "Rain/Snow Likely":
                case "Slight Chance Rain/Sleet":
                case "Chance Rain/Sleet":
                case "Rain/Sleet Likely":
                case "Rain/Sleet":
                case "Slight Chance Snow/Sleet":
                case "Chance Snow/Sleet":
                case "Snow/Sleet Likely":
                case "Snow/Sleet":
                case "Patchy Frost":
                case "Areas Frost":
                case "Frost":
                case "Slight Chance Sleet":
                case "Chance Sleet":
                case "Sleet Likely":
                case "Sleet":
                case "Slight Chance Wintry Mix":
                case "Chance Wintry Mix":
                case "Wintry Mix Likely":
                case "Wintry Mix":
                case "Patchy Ice Crystals":
                case "Areas Ice Crystals":
                case "Ice Crystals":
                case "Freezing Drizzle":
                    // As in NightIcon, sleet, frost and wintry mix phrases share the coloured
                    // night snow drawable with the snow group.
                    return Resource.Drawable.nieve_noche_derecha_color;

                case "Cold":
                case "Slight Chance Freezing Rain":
                case "Slight Chance Flurries":
                case "Chance Flurries":
                case "Chance Snow Showers":
                case "Slight Chance Snow Showers":
                case "Chance Rain/Freezing Rain":
                case "Slight Chance Rain/Freezing Rain":
                case "Chance Freezing Rain":
                case "Freezing Rain Likely":
                case "Slight Chance Freezing Drizzle":
                case "Chance Freezing Drizzle":
                case "Freezing Drizzle Likely":
                    // The uncertain freezing phrases and "Cold" return their own coloured night
                    // drawable rather than the snow one.
                    return Resource.Drawable.lluvia_helada_noche_derecha_color;

                // Unlisted, empty or null forecasts show the coloured night icon.
                default:
                    return Resource.Drawable.noche_derecha_color;
            }
        }
    }
}
