/*
 * AI table whose GetAiLevel collects every record with a matching diffcult value.
 */
using System.Collections.Generic;

        /// <summary>
        /// AI 테이블
        /// </summary>
public class ConfigAI : BNDataTable<ConfigAIRecord>
{
    public List<ConfigAIRecord> GetAiLevel(int difficult)
    {
        // FindAll returns an empty list when no record matches.
        return records.FindAll(s => s.diffcult == difficult);
    }
}
