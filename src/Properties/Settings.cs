using System.Configuration;

namespace WeltaRel.Properties
{
    /// <summary>
    /// The integration data saved by the configuration dialog, per user ("" means not set), and
    /// the addresses of the back office's API and of the internet check.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("")]
        public string caldadexUrl
        {
            get => (string)this[nameof(caldadexUrl)];
            set => this[nameof(caldadexUrl)] = value;
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string usuarioApi
        {
            get => (string)this[nameof(usuarioApi)];
            set => this[nameof(usuarioApi)] = value;
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string senhaApi
        {
            get => (string)this[nameof(senhaApi)];
            set => this[nameof(senhaApi)] = value;
        }

        [ApplicationScopedSetting, DefaultSettingValue("https://api.caldadex.com.br/")]
        public string enderecoApi => (string)this[nameof(enderecoApi)];

        [ApplicationScopedSetting, DefaultSettingValue("http://www.gstatic.com/generate_linha04")]
        public string enderecoTesteInternet => (string)this[nameof(enderecoTesteInternet)];
    }
}
