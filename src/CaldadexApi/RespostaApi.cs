/*
 * Error body shape; TrataMensagensDeErros reads its developerMessage and clientMessage.
 */
namespace WeltaRel.CaldadexApi
{
    class RespostaApi
    {
        public long status { get; set; }
        public string developerMessage { get; set; }
        public string clientMessage { get; set; }
    }
}
