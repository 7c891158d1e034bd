/*
 * Holds a GS1 AI string that starts empty; getGS1AI returns it.
 */
namespace Gs1
{
    class Gs1Identifiers
    {
        private string gs1Ai;
        public Gs1Identifiers()
        {
            gs1Ai = "";
        }
        public string getGS1AI()
        {
            return gs1Ai;
        }
    }
}
