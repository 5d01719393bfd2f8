/*
 * Generic response envelope holding a T payload, status flags and an error; TokenDto fixes T to
 * TokenResultDto.
 */
namespace DordaNor.Models.Dto
{
    public class IdeaResponseDto<T>
    {


        public T result { get; set; }

        public string targetUrl { get; set; }

        public bool success { get; set; }

        /// <summary>
        /// Starts as a new TokenErrorDto rather than null.
        /// </summary>
        public TokenErrorDto error { get; set; } = new TokenErrorDto();

        public bool unAuthorizedRequest { get; set; }

        public bool __abp { get; set; }


    }
    public class TokenDto : IdeaResponseDto<TokenResultDto> { }
}
