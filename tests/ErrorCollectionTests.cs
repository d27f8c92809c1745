using System.Collections.Generic;
using Xunit;

namespace ID3Lib.Tests
{
    public class ErrorCollectionTests
    {
        [Fact]
        public void ErrorsAreAddedWalkedCountedListedAndCleared()
        {
            var errors = new ErrorCollection();
            errors.Add(new ID3Error("bad frame", "TIT2"));
            errors.Add(new ID3Error("bad header", null));

            // A finished walk rewinds, so the second walk starts from the first error again.
            for (var walk = 0; walk < 2; walk++)
            {
                var seen = new List<string>();
                foreach (ID3Error error in errors)
                {
                    seen.Add(error.Message + "|" + error.FrameID);
                }
                Assert.Equal(new[] { "bad frame|TIT2", "bad header|" }, seen);
            }
            Assert.Equal(2, errors.Count);

            // A walk left early by break must not make the next walk start mid-list.
            foreach (ID3Error error in errors)
            {
                break;
            }
            var again = new List<ID3Error>();
            foreach (ID3Error error in errors)
            {
                again.Add(error);
            }
            Assert.Equal(2, again.Count);

            var list = errors.List;
            errors.Clear();
            Assert.Equal(0, errors.Count);
            Assert.Equal(2, list.Length);
        }
    }
}
