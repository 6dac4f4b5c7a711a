using Xunit;

namespace MARVELOUSGALAXY.Tests
{
    public class FrontalTests
    {
        const string Guion = @"
500 1 A
4000 1 Start
1000 1 DPadRight
500 1 DPadRight
500 1 A
1000 1 DPadDown
500 1 A
1000 1 Back
1000 1 DPadRight
500 1 A";

        [Fact]
        public void EjemploDelReadme_PasaPorFightNowYSalePorElMenu()
        {
            Juego j = Juego.Jugar(Guion, 30);
            Assert.True(j.Salio);
            Assert.Equal(new[] { "intro", "titulo", "menuPrincipal", "batalla", "menuPrincipal" }, j.Estados);
        }
    }
}
