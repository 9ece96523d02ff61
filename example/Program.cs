// The shortest host: creates the plugin as braratroFront does when it loads it, then disposes it.
using Zaltato.braratroIntegration;

using (new braratroPlugin())
{
}
