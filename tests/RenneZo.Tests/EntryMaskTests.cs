/*
 * These tests pin down EntryMask.ProcessMask against a US phone mask. While typing, it inserts the
 * mask's literal characters and refuses any character beyond the mask. Deletions and text that
 * doesn't fit the mask pass through unchanged.
 */
using RenneZo.Mobile;
using Xunit;

namespace RenneZo.Tests
{
    // The phone number entries of registration and profile reshape what is typed through EntryMask.
    public class EntryMaskTests
    {
        private const string Mask = "(###) ###-####";

        [Fact]
        public void TypingInsertsTheMaskLiteralsAndRefusesTextLongerThanTheMask()
        {
            var mask = new EntryMask();
            // Typing 4 after "(123)" gives "(123) 4", because the mask's space is inserted before
            // the digit.
            Assert.Equal("(123) 4", mask.ProcessMask("(123)4", "(123)", "(123)4", Mask));
            Assert.Equal("(123) 456-7890", mask.ProcessMask("(123) 456-78901", "(123) 456-7890", "(123) 456-78901", Mask));
        }

        [Fact]
        public void DeletingAndTextThatDoesNotFitPassThrough()
        {
            var mask = new EntryMask();
            Assert.Equal("(12", mask.ProcessMask("(12", "(123", "(12", Mask));
            Assert.Equal("x1234", mask.ProcessMask("x1234", "x123", "x1234", Mask));
        }
    }
}
